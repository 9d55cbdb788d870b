/*
 * Checks the numbers behind the jobs: how much each mask speeds its own task, the notebook's
 * tutorial, penalty and timeout, the hidden screen at the check node, and the friend's boredom
 * strike.
 */
using UnityEngine;
using Xunit;
using static game;

/// <summary>
/// The rules that the jobs rest on, related cases grouped.
/// </summary>
public class ruleTests
{
    [Fact]
    public void Each_mask_helps_its_own_task()
    {
        Open(2, 1, teacher: false);
        Do("click right", "key Alpha3", "wait 10");
        // Mask 3 slows the friend's drain: 10 seconds take 10/37.5 of the bar instead of the day's
        // 10/30.
        Assert.Equal(1 - 10 / 37.5f, Fill("boredom"), 2);
        Do("key Alpha1", "click right", "click computer", "click whack 0");
        // Mask 1 makes one whack hit count as 1.8 of the 5 hits needed on day 1.
        Assert.Equal(1.8f / 5, Fill("whack page progress"), 3);
        Do("click back", "key Alpha2", "click notebook", "click answer " + RightAnswer());
        // Mask 2 doubles a right answer's fill from 0.1 to 0.2.
        Assert.Equal(0.2f, Fill("notebook progress"), 3);
    }

    [Fact]
    public void Notebook_tutorial_wrong_answers_and_timeouts()
    {
        Open(2, 0, teacher: false);
        Do("click notebook");
        Assert.Equal("Ok.", Text("option 4"));
        Assert.False(Shown("answer 1 button"));
        float timer = Fill("notebook timer");
        Do("click answer 4");
        Assert.True(Shown("answer 1 button"));
        Assert.Equal(0, Fill("notebook progress"));
        Assert.InRange(timer - Fill("notebook timer"), 0, 0.001f);
        while (RightAnswer() == 1)
        {
            Do("click answer 1");
        }
        timer = Fill("notebook timer");
        Do("click answer " + (RightAnswer() % 4 + 1));
        // A wrong answer cuts 3 seconds from the 90-second timer, which is 3/90 of the fill.
        Assert.InRange(timer - Fill("notebook timer"), 3 / 90f, 3 / 90f + 0.001f);
        Do("wait 90");
        Assert.Equal(1, general.strikes);
        for (int i = 0; i < 10; i++)
        {
            Do("click answer " + RightAnswer());
        }
        Assert.Equal("All questions completed.", Text("question"));
        // Once all ten questions are done, the timer strikes no more.
        Do("wait 95");
        Assert.Equal(1, general.strikes);
    }

    [Fact]
    public void Teacher_passes_the_check_node_without_a_strike_while_the_screen_is_hidden()
    {
        Open(2);
        Do("click computer", "key Tab", "click back");
        nodePath check = Get<nodePath>("check node");
        Assert.True(Until(() => general.teacher.nextNode == check, 60));
        Assert.True(Until(() => general.teacher.nextNode != check, 10));
        Assert.Equal(0, general.strikes);
    }

    [Fact]
    public void A_full_boredom_bar_upsets_the_friend_and_strikes()
    {
        Open(2, 1, teacher: false);
        Assert.True(Until(() => general.strikes == 1, 31));
        Assert.Equal("friend upset 1", Sprite("friend"));
    }
}
