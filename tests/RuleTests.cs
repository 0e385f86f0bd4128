/*
 * Checks the conditions the job tests rest on: the sound flag silencing footsteps, events and
 * rides while their animations still run; one GameState and one ads manager at a time; and a
 * trigger ride that does not reset when the tripod comes back.
 */
using UnityEngine;
using Xunit;

/// <summary>The branches that the jobs rest on.</summary>
public class RuleTests : SceneTest
{
    [Fact]
    public void Sound_off_keeps_footsteps_events_and_rides_silent()
    {
        State();
        // Sound is turned off before anything is built, yet animator values must still be set.
        GameState.IsSoundOn = false;
        VRRaycastWalk walk = Tripod();
        EventTypeAction action = ActionEvent(walk);
        CollisionTrigger trigger = TriggerRide(walk);

        walk.MoveForward = true;
        walk.ChangeIcon();
        action.enabled = true;
        Engine.Run(2);
        Assert.False(Footsteps(walk).isPlaying);
        Assert.Equal(2, action.GetComponent<Animator>().GetInteger("act"));
        Assert.False(action.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(3, trigger.transform.parent.GetComponent<Animator>().GetInteger("spin"));
        Assert.False(trigger.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void A_second_game_state_or_ads_manager_is_not_kept()
    {
        // The second GameState component is dropped and the first stays the Instance; a second ads
        // manager loses its whole object.
        GameObject first = State();
        GameObject second = State();
        Assert.Same(first.GetComponent<GameState>(), GameState.Instance);
        Assert.Null(second.GetComponent<GameState>());

        GoogleMobileAdsManager ads = AdsManager();
        GoogleMobileAdsManager copy = AdsManager();
        Assert.Same(ads, GoogleMobileAdsManager.Instance);
        Assert.True(copy.gameObject == null);
    }

    [Fact]
    public void A_trigger_ride_that_the_tripod_came_back_to_does_not_reset()
    {
        State();
        VRRaycastWalk walk = Tripod();
        CollisionTrigger trigger = TriggerRide(walk);
        // Placed inside the gate box, the tripod rides for 5 s; it then spends 5 s ten units away
        // and returns, and 20 more seconds must leave spin at 3.
        walk.transform.position = new Vector3(0, 0, 10);
        Engine.Run(5.1f);

        walk.transform.position = new Vector3(0, 0, 20);
        Engine.Run(5);
        walk.transform.position = new Vector3(0, 0, 10);
        Engine.Run(20);
        Assert.Equal(3, trigger.transform.parent.GetComponent<Animator>().GetInteger("spin"));
    }
}
