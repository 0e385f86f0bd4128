/*
 * Drives the game's scripts through scenes built by SceneTest and checks one behaviour in each
 * test: gaze walking, saved settings, music, hints, marker culling, checkpoints, look-started
 * events, rides, Santa's flight, waypoint walkers and ads. Each test builds objects inactive, sets
 * their fields, activates them, then advances time with Engine.Run. It then asserts on positions,
 * animator integers, audio state, PlayerPrefs or the captured console log. Most tests that build a
 * tripod call State first, so a GameState with distance_10 of 10 exists.
 */
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

/// <summary>One test for each job of the game's scripts, as the scene joins them.</summary>
public class JobTests : SceneTest
{
    [Fact]
    public void Walk_follows_the_look_and_mutes_footsteps_when_a_step_is_cut()
    {
        State();
        VRRaycastWalk walk = Tripod();
        // Child order comes from Tripod: 0 is the camera, 1 is the cursor carrying the footsteps
        // AudioSource.
        Transform camera = walk.transform.GetChild(0), cursor = walk.transform.GetChild(1);
        // A yaw of 90 turns the look toward +x, so walking should move the tripod along x.
        camera.eulerAngles = new Vector3(0, 90, 0);
        walk.MoveForward = true;
        // ChangeIcon is expected to show icons[1] on the cursor and start the footsteps while
        // MoveForward is set.
        walk.ChangeIcon();
        Assert.Same(walk.icons[1], cursor.GetComponent<SpriteRenderer>().sprite);
        Assert.True(Footsteps(walk).isPlaying);

        // In 0.2 s of walking the tripod must cover 1 unit along x, a rate of 5 units per second,
        // and the cursor must share the camera's yaw.
        Engine.Run(0.2f);
        At(new Vector3(1, 0, 0), walk.transform);
        Assert.False(Footsteps(walk).mute);
        Assert.Equal(90, cursor.eulerAngles.y, 2);

        // Pitching the camera down 30 degrees is expected to cut the step, which shows as muted
        // footsteps rather than stopped ones.
        camera.eulerAngles = new Vector3(30, 90, 0);
        Engine.Run(0.02f);
        Assert.True(Footsteps(walk).mute);

        // Disabling the walker must clear MoveForward, restore icons[0] and stop the footsteps.
        walk.enabled = false;
        Assert.False(walk.MoveForward);
        Assert.Same(walk.icons[0], cursor.GetComponent<SpriteRenderer>().sprite);
        Assert.False(Footsteps(walk).isPlaying);

        // Starting 5 above the ground, one 0.02 s frame must lower the tripod by 0.15 to 4.85;
        // CharacterController.Move never lets y go below 0.
        walk.enabled = true;
        walk.transform.position = new Vector3(0, 5, 0);
        Engine.Run(0.02f);
        Assert.Equal(4.85f, walk.transform.position.y, 3);
    }

    [Fact]
    public void Settings_default_on_and_survive_a_restart()
    {
        // State places its reference children at x 0 and x 10, hence a distance_10 of 10; with no
        // saved prefs, both flags start on.
        State();
        Assert.True(GameState.IsSoundOn && GameState.IsMusicOn);
        Assert.Equal(10, GameState.distance_10, 3);

        // The music choice set here must outlive Engine.Clear and be read back by the new
        // GameState, while sound keeps its default.
        GameState.IsMusicOn = false;
        Engine.Clear();
        State();
        Assert.False(GameState.IsMusicOn);
        Assert.True(GameState.IsSoundOn);
    }

    [Fact]
    public void Music_plays_at_start_and_the_toggle_pauses_and_resumes_it()
    {
        // Each pass rebuilds the scene, so music on and music off at start are checked
        // independently.
        foreach (bool onAtStart in new[] { true, false })
        {
            Engine.Clear();
            State();
            // Set before the music object is activated, so playback on the first frame follows
            // this value.
            GameState.IsMusicOn = onAtStart;
            GameObject music = Root("music");
            AudioSource source = music.AddComponent<AudioSource>();
            SoundController controller = music.AddComponent<SoundController>();
            music.SetActive(true);
            Engine.Run(0.02f);
            Assert.Equal(onAtStart, source.isPlaying);

            // The toggle acts on the current flag: off must pause the source, on must resume it.
            GameState.IsMusicOn = false;
            controller.ToggleMusicSettings();
            Assert.False(source.isPlaying);
            GameState.IsMusicOn = true;
            controller.ToggleMusicSettings();
            Assert.True(source.isPlaying);
        }
    }

    [Fact]
    public void Hints_show_at_random_again_and_again()
    {
        GameObject board = Root("hints");
        HintTextDisplay hints = board.AddComponent<HintTextDisplay>();
        hints.textBox = board.AddComponent<TextMesh>();
        hints.hinttext = new[] { "Look down to stop", "Look at a marker", "Santa flies at night" };
        board.SetActive(true);

        // TextPopup shows a hint at once; clearing the text and then running 200 s checks that
        // another hint appears without a further call.
        hints.TextPopup();
        Assert.Contains(hints.textBox.text, hints.hinttext);
        hints.textBox.text = null;
        Engine.Run(200);
        Assert.Contains(hints.textBox.text, hints.hinttext);
    }

    [Fact]
    public void Only_markers_near_the_tripod_meet_the_look_ray()
    {
        VRRaycastWalk walk = Tripod();
        GameObject markers = Root("markers");
        // The near box spans z 9.5 to 10.5, so the forward ray from the origin enters it at 9.5;
        // the far box at x 50 would be entered at 49.5 by the +x ray.
        BoxCollider near = Child(markers, "near", 0, 0, 10).AddComponent<BoxCollider>();
        Child(markers, "far", 50).AddComponent<BoxCollider>();
        markers.AddComponent<MarkerManager>().tripod = walk.gameObject;
        markers.SetActive(true);

        // Physics.Raycast only tests live boxes, so the +x miss below requires MarkerManager to
        // have dropped the far box within 2.1 s.
        Engine.Run(2.1f);
        Assert.True(Physics.Raycast(walk.transform.position, Vector3.forward, out RaycastHit hit));
        Assert.Same(near, hit.collider);
        Assert.False(Physics.Raycast(walk.transform.position, new Vector3(1, 0, 0), out hit));
    }

    [Fact]
    public void The_latest_enabled_checkpoint_is_saved()
    {
        GameObject route = Root("checkpoints");
        List<CheckPoint> points = new List<CheckPoint>();
        // All three start disabled, so only the enables below save an index.
        for (int i = 0; i < 3; i++)
        {
            points.Add(Child(route, "checkpoint").AddComponent<CheckPoint>());
            points[i].enabled = false;
        }
        route.SetActive(true);

        // The saved index follows the latest enable even when it is lower: 2, then 1.
        points[2].enabled = true;
        Assert.Equal(2, PlayerPrefs.GetInt("CheckPointIndex"));
        points[1].enabled = true;
        Assert.Equal(1, PlayerPrefs.GetInt("CheckPointIndex"));
    }

    [Fact]
    public void An_action_event_plays_and_resets_once_the_tripod_is_away()
    {
        State();
        VRRaycastWalk walk = Tripod();
        EventTypeAction action = ActionEvent(walk);
        // This event has no Animator (isAnimPresent false) and must still run and reset.
        EventTypeAction still = ActionEvent(walk, false);
        Animator animator = action.GetComponent<Animator>();

        action.enabled = true;
        still.enabled = true;
        Engine.Run(0.02f);
        Assert.Equal(2, animator.GetInteger("act"));
        Assert.True(action.GetComponent<AudioSource>().isPlaying);

        // Five seconds exceed duration 3, yet act holds at 2 while the tripod stays near; moving
        // it 25 away lets both events reset within 2.1 s, show their markers again and disable
        // themselves.
        Engine.Run(5);
        Assert.Equal(2, animator.GetInteger("act"));
        walk.transform.position = new Vector3(0, 0, 30);
        Engine.Run(2.1f);
        Assert.Equal(-1, animator.GetInteger("act"));
        Assert.True(action.thisMarker.activeSelf && still.thisMarker.activeSelf);
        Assert.False(action.enabled || still.enabled);

        // An event that has reset can be enabled again and replays.
        action.enabled = true;
        Engine.Run(0.02f);
        Assert.Equal(2, animator.GetInteger("act"));
    }

    [Fact]
    public void A_tutorial_event_shows_its_lines_once_then_a_greeting()
    {
        State();
        VRRaycastWalk walk = Tripod();
        EventTypeTutorial tutorial = TutorialEvent(walk);
        EventTypeTutorial still = TutorialEvent(walk, false);
        Animator animator = tutorial.GetComponent<Animator>();

        tutorial.enabled = true;
        still.enabled = true;
        // Each line of newText is ended by a newline, and the next marker is shown.
        Engine.Run(0.02f);
        Assert.Equal(1, animator.GetInteger("wave"));
        Assert.Equal("Look at a marker\nto walk there\n", tutorial.textChange.text);
        Assert.True(tutorial.targrtMarker.activeSelf);

        // At 15 from the guide, 3.1 s does not reset it; at 21, 2.1 s does, so the reset distance
        // lies between these two.
        walk.transform.position = new Vector3(0, 0, 20);
        Engine.Run(3.1f);
        Assert.Equal(1, animator.GetInteger("wave"));
        walk.transform.position = new Vector3(0, 0, 26);
        Engine.Run(2.1f);
        Assert.Equal(-1, animator.GetInteger("wave"));
        Assert.True(still.thisMarker.activeSelf);
        Assert.False(tutorial.enabled || still.enabled);

        // A second enable shows only the greeting, so the lines appear once.
        tutorial.enabled = true;
        Engine.Run(0.02f);
        Assert.Equal("Enjoy The Arctic !\n", tutorial.textChange.text);
    }

    [Fact]
    public void A_ride_carries_the_tripod_to_the_chosen_destination()
    {
        State();
        VRRaycastWalk walk = Tripod();
        // The starting yaw of 45 is expected to be 0 after the ride.
        walk.transform.eulerAngles = new Vector3(0, 45, 0);
        GameObject sledge = Root("sledge", 20);
        Animator animator = sledge.AddComponent<Animator>();
        AudioSource sound = sledge.AddComponent<AudioSource>();
        MotionBetPoints ride = sledge.AddComponent<MotionBetPoints>();
        ride.enabled = false;
        // Start and end are offsets from the sledge at x 20: the tripod is later found at (20,0,2)
        // and (20,0,30).
        ride.startPoint = new Vector3(0, 0, 2);
        ride.endPoint = new Vector3(0, 0, 30);
        // duration is indexed by destination, so destination 1 rides for 8 s.
        ride.duration = new[] { 4f, 8f };
        ride.animName = "ride";
        ride.tripod = walk.gameObject;
        ride.targrtMarker = Child(sledge, "destinations");
        List<SetDestination> destinations = new List<SetDestination>();
        for (int i = 0; i < 2; i++)
        {
            destinations.Add(Child(ride.targrtMarker, "destination").AddComponent<SetDestination>());
            destinations[i].enabled = false;
            destinations[i].destinationIndex = i;
            destinations[i].tripod = walk.gameObject;
        }
        sledge.SetActive(true);
        walk.MoveForward = true;

        // Enabling a destination parents the tripod to the sledge before any frame runs.
        destinations[1].enabled = true;
        Assert.Same(sledge.transform, walk.transform.parent);
        // The first frame stops walking, starts the sound, blocks raycasting, hides the cursor,
        // puts the tripod at the start, sets ride to 1 and hides the destinations.
        Engine.Run(0.02f);
        Assert.False(walk.MoveForward);
        Assert.True(sound.isPlaying);
        Assert.False(walk.GetComponent<RaycastingForTarget>().canRaycast);
        Assert.False(walk.transform.GetChild(1).gameObject.activeSelf);
        At(new Vector3(20, 0, 2), walk.transform);
        Assert.Equal(1, animator.GetInteger("ride"));
        Assert.False(ride.targrtMarker.activeSelf);

        // After 8 s the tripod is at the end, unparented and facing yaw 0, with raycasting, cursor
        // and silence restored; ride keeps 1 until the tripod is 100 away, where 1.1 s resets it.
        Engine.Run(8);
        At(new Vector3(20, 0, 30), walk.transform);
        Assert.Null(walk.transform.parent);
        Assert.Equal(0, walk.transform.eulerAngles.y, 3);
        Assert.True(walk.GetComponent<RaycastingForTarget>().canRaycast);
        Assert.True(walk.transform.GetChild(1).gameObject.activeSelf);
        Assert.False(sound.isPlaying);
        Assert.Equal(1, animator.GetInteger("ride"));

        walk.transform.position = new Vector3(20, 0, 130);
        Engine.Run(1.1f);
        Assert.Equal(-1, animator.GetInteger("ride"));
        Assert.True(ride.targrtMarker.activeSelf);
        Assert.False(ride.enabled);

        // The other destination sets ride to 0, so the value is the destination index.
        destinations[0].enabled = true;
        Engine.Run(0.02f);
        Assert.Equal(0, animator.GetInteger("ride"));
    }

    [Fact]
    public void Walking_into_a_trigger_ride_carries_the_tripod_and_resets_after_it_leaves()
    {
        State();
        VRRaycastWalk walk = Tripod();
        // The gate's box of size 2 spans z 9 to 11 around world z 10.
        CollisionTrigger trigger = TriggerRide(walk);
        Animator animator = trigger.transform.parent.GetComponent<Animator>();
        Engine.Run(0.02f);
        Assert.Equal(-1, animator.GetInteger("spin"));

        // At 5 units per second the tripod reaches z 9 after about 1.8 s, so 2 s of walking enters
        // the box.
        walk.MoveForward = true;
        Engine.Run(2);
        walk.MoveForward = false;
        Assert.Same(trigger.transform.parent, walk.transform.parent);
        Assert.Equal(3, animator.GetInteger("spin"));
        Assert.True(trigger.GetComponent<AudioSource>().isPlaying);

        // The 5 s ride then releases the tripod and stops the gate sound.
        Engine.Run(5);
        Assert.Null(walk.transform.parent);
        Assert.False(trigger.GetComponent<AudioSource>().isPlaying);

        // Ten units away, 20.1 s resets spin; putting the tripod back inside the box at z 10
        // starts the ride again.
        walk.transform.position = new Vector3(0, 0, 20);
        Engine.Run(20.1f);
        Assert.Equal(-1, animator.GetInteger("spin"));

        walk.transform.position = new Vector3(0, 0, 10);
        Engine.Run(0.02f);
        Assert.Equal(3, animator.GetInteger("spin"));
    }

    [Fact]
    public void Santas_trigger_starts_the_journey_and_ends_it_after_duration()
    {
        State();
        VRRaycastWalk walk = Tripod();
        GameObject santa = Root("santa", 100, 30);
        santa.AddComponent<MovementInCircle>();
        GameObject station = Root("station", 0, 0, 5);
        // The default box of size 1 spans z 4.5 to 5.5, so the tripod placed at z 5 is inside it.
        station.AddComponent<BoxCollider>().isTrigger = true;
        CollisionEventTrigger trigger = station.AddComponent<CollisionEventTrigger>();
        trigger.duration = 10;
        trigger.tripod = walk.gameObject;
        trigger.santa = santa;
        Animator sleigh = Child(Child(station, "seat", 3, 0, 5), "sleigh").AddComponent<Animator>();
        GameObject reindeer = Child(station, "reindeer");
        reindeer.SetActive(false);
        station.SetActive(true);
        walk.MoveForward = true;

        walk.transform.position = new Vector3(0, 0, 5);
        Engine.Run(0.02f);
        Assert.True(santa.activeSelf);
        Assert.False(walk.MoveForward);
        // The tripod must be moved to the seat at (3,0,5), the sleigh set to open 0 and the hidden
        // reindeer shown.
        At(new Vector3(3, 0, 5), walk.transform);
        Assert.Equal(0, sleigh.GetInteger("open"));
        Assert.True(reindeer.activeSelf);

        // After duration 10, Santa is hidden and open is reset to -1.
        Engine.Run(10);
        Assert.False(santa.activeSelf);
        Assert.Equal(-1, sleigh.GetInteger("open"));
    }

    [Fact]
    public void Santa_flies_an_ellipse_facing_its_centre_and_returns_when_disabled()
    {
        // The root position (100,30,0) is the centre of the flight.
        GameObject santa = Root("santa", 100, 30);
        santa.AddComponent<MovementInCircle>();
        santa.SetActive(true);
        Engine.Run(10);

        Vector3 centre = new Vector3(100, 30, 0);
        Vector3 offset = santa.transform.position - centre;
        // The offset must satisfy x²/2500 + z²/3600 = 1, an ellipse with half-axes 50 along x and
        // 60 along z; after 10 s, x is past 20.
        Assert.Equal(1, offset.x * offset.x / 2500 + offset.z * offset.z / 3600, 3);
        Assert.True(offset.x > 20);
        // Santa's forward direction must point back at the centre to within 0.001.
        Assert.True(Vector3.Distance(santa.transform.rotation * Vector3.forward, offset * (-1 / offset.magnitude)) < 0.001f);

        // Deactivating Santa returns it to the centre.
        santa.SetActive(false);
        At(centre, santa.transform);
    }

    [Fact]
    public void A_walker_goes_on_round_its_route_from_its_start_index()
    {
        GameObject route = Root("route");
        WaypointsManager waypoints = route.AddComponent<WaypointsManager>();
        waypoints.Waypoints = new List<Transform>();
        foreach (Vector3 corner in new[] { new Vector3(0, 0, 0), new Vector3(10, 0, 0), new Vector3(10, 0, 10), new Vector3(0, 0, 10) })
            waypoints.Waypoints.Add(Child(route, "waypoint", corner.x, corner.y, corner.z).transform);
        GameObject walker = Root("walker");
        CharacterMove move = walker.AddComponent<CharacterMove>();
        move.WaypointsManager = waypoints;
        // The walker object sits on waypoint 0, yet reached is seeded with 2; finding 0 first
        // would break the expected order, so the walker must start at waypoint 2.
        move.StartIndex = 2;
        // The leader stays at the origin, and every frame the walker must face it to within 0.01.
        move.follow = Root("leader");
        route.SetActive(true);
        walker.SetActive(true);

        List<int> reached = new List<int> { 2 };
        // 1000 frames of 0.02 s make 20 s; a waypoint counts within 1 unit, and only changes of
        // index are recorded, so the route 2, 3, 0, 1 must close back at 2.
        for (int frame = 0; frame < 1000; frame++)
        {
            Engine.Run(0.02f);
            Vector3 ahead = move.follow.transform.position - walker.transform.position;
            Assert.True(Vector3.Distance(walker.transform.rotation * Vector3.forward, ahead * (1 / ahead.magnitude)) < 0.01f);
            int near = waypoints.Waypoints.FindIndex(w => Vector3.Distance(w.position, walker.transform.position) < 1);
            if (near >= 0 && near != reached[reached.Count - 1]) reached.Add(near);
        }
        Assert.Equal(new[] { 2, 3, 0, 1, 2 }, reached);
    }

    [Fact]
    public void A_banner_is_shown_when_it_loads_and_obeys_the_buttons()
    {
        GoogleMobileAdsManager ads = AdsManager();
        // The log must hold each banner step in order, beginning with the load and the show that
        // follows it.
        ads.HideBanner();
        ads.ShowBanner();
        ads.DestroyBanner();
        Assert.Equal(new[] { "Banner Loaded", "BannerView banner shown", "BannerView banner hidden", "BannerView banner shown", "BannerView banner destroyed" },
                     log.ToString().Split('\n', System.StringSplitOptions.RemoveEmptyEntries));

        Engine.Clear();
        log.GetStringBuilder().Clear();
        // An empty banner id must fail to load with exactly this line.
        AdsManager("");
        Assert.Equal("Banner failed to load: No ad unit id\n", log.ToString());
    }

    [Fact]
    public void An_interstitial_is_shown_when_it_loads_or_reported_failed()
    {
        GoogleMobileAdsManager ads = AdsManager();
        List<InterstitialEvent> heard = new List<InterstitialEvent>();
        ads.ShowInterstitial(heard.Add);
        // LOADED is expected after CLOSED, not before OPENED.
        Assert.Equal(new[] { InterstitialEvent.OPENED, InterstitialEvent.CLOSED, InterstitialEvent.LOADED }, heard);
        Assert.Contains("InterstitialAd interstitial shown", log.ToString());

        heard.Clear();
        // An empty id yields FAILED and nothing else.
        ads.AndroidInterstitialAdUnitID = "";
        ads.ShowInterstitial(heard.Add);
        Assert.Equal(new[] { InterstitialEvent.FAILED }, heard);
    }

    [Fact]
    public void A_rewarded_video_rewards_or_fails_after_its_load_attempts()
    {
        GoogleMobileAdsManager ads = AdsManager();
        // With 3 load attempts, an empty id fails to load three times before FAILED is reported.
        ads.loadAttempts = 3;
        List<RewardedVideoEvent> heard = new List<RewardedVideoEvent>();
        ads.ShowRewardedVideo(heard.Add);
        Assert.Equal(new[] { RewardedVideoEvent.OPENED, RewardedVideoEvent.REWARDED, RewardedVideoEvent.CLOSED }, heard);
        Assert.False(ads.IsTryingToShowRewardedVideo());

        int failures = 0;
        System.EventHandler<AdFailedToLoadEventArgs> count = (sender, e) => failures++;
        // RewardBasedVideoAd.Instance is shared across tests, so the counter is removed right
        // after the call.
        RewardBasedVideoAd.Instance.OnAdFailedToLoad += count;
        heard.Clear();
        ads.AndroidRewardedVideoAdUnitID = "";
        ads.ShowRewardedVideo(heard.Add);
        RewardBasedVideoAd.Instance.OnAdFailedToLoad -= count;
        Assert.Equal(new[] { RewardedVideoEvent.FAILED }, heard);
        Assert.Equal(3, failures);
        Assert.False(ads.IsTryingToShowRewardedVideo());
    }
}
