using System;
using System.IO;
using UnityEngine;
using Xunit;

// The scripts keep statics, so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test from an empty scene and no saved settings, and builds the scene's pieces as a
/// scene load does: objects inactive while their fields are set, then activated.
/// </summary>
public abstract class SceneTest
{
    protected readonly StringWriter log = new StringWriter();

    protected SceneTest()
    {
        Engine.Clear();
        PlayerPrefs.DeleteAll();
        Console.SetOut(log);
    }

    protected static GameObject Root(string name, float x = 0, float y = 0, float z = 0)
    {
        GameObject g = new GameObject(name);
        g.SetActive(false);
        g.transform.position = new Vector3(x, y, z);
        return g;
    }

    protected static GameObject Child(GameObject parent, string name, float x = 0, float y = 0, float z = 0)
    {
        GameObject g = new GameObject(name);
        g.transform.SetParent(parent.transform);
        g.transform.position = new Vector3(x, y, z);
        return g;
    }

    /// <summary>GameState with its two reference children 10 apart, so distance_10 is 10.</summary>
    protected static GameObject State()
    {
        GameObject state = Root("GameState");
        Child(state, "a");
        Child(state, "b", 10);
        state.AddComponent<GameState>();
        state.SetActive(true);
        return state;
    }

    /// <summary>The player: camera as child 0, the cursor with its footsteps as child 1.</summary>
    protected static VRRaycastWalk Tripod()
    {
        GameObject tripod = Root("tripod");
        tripod.AddComponent<CharacterController>();
        VRRaycastWalk walk = tripod.AddComponent<VRRaycastWalk>();
        tripod.AddComponent<RaycastingForTarget>();
        Child(tripod, "camera").AddComponent<Camera>();
        GameObject cursor = Child(tripod, "cursor");
        cursor.AddComponent<SpriteRenderer>();
        cursor.AddComponent<AudioSource>();
        walk.icons = new[] { new Sprite(), new Sprite() };
        tripod.SetActive(true);
        return walk;
    }

    protected static AudioSource Footsteps(VRRaycastWalk walk) => walk.transform.GetChild(1).GetComponent<AudioSource>();

    /// <summary>An EventTypeAction at z = 5 whose marker the look-select has hidden.</summary>
    protected static EventTypeAction ActionEvent(VRRaycastWalk walk, bool isAnimPresent = true)
    {
        GameObject seal = Root("seal", 0, 0, 5);
        if (isAnimPresent) seal.AddComponent<Animator>();
        seal.AddComponent<AudioSource>();
        EventTypeAction action = seal.AddComponent<EventTypeAction>();
        action.enabled = false;
        action.isAnimPresent = isAnimPresent;
        action.parameter = 2;
        action.animName = "act";
        action.duration = 3;
        action.thisMarker = Child(seal, "marker");
        action.thisMarker.SetActive(false);
        action.tripod = walk.gameObject;
        seal.SetActive(true);
        return action;
    }

    /// <summary>An EventTypeTutorial at z = 5 whose marker the look-select has hidden, with its next marker hidden.</summary>
    protected static EventTypeTutorial TutorialEvent(VRRaycastWalk walk, bool isAnimPresent = true)
    {
        GameObject guide = Root("guide", 0, 0, 5);
        if (isAnimPresent) guide.AddComponent<Animator>();
        EventTypeTutorial tutorial = guide.AddComponent<EventTypeTutorial>();
        tutorial.enabled = false;
        tutorial.isAnimPresent = isAnimPresent;
        tutorial.animName = "wave";
        tutorial.parameter = 1;
        tutorial.duration = 2;
        tutorial.textChange = Child(guide, "text").AddComponent<TextMesh>();
        tutorial.newText = new[] { "Look at a marker", "to walk there" };
        tutorial.thisMarker = Child(guide, "marker");
        tutorial.thisMarker.SetActive(false);
        tutorial.targrtMarker = Child(guide, "next marker");
        tutorial.targrtMarker.SetActive(false);
        tutorial.tripod = walk.gameObject;
        guide.SetActive(true);
        return tutorial;
    }

    protected static void At(Vector3 expected, Transform t) =>
        Assert.True(Vector3.Distance(expected, t.position) < 0.01f, t.name + " at " + t.position + ", not " + expected);

    /// <summary>A trigger box at z = 10 under a wheel, a ride of 5 seconds to destination 3.</summary>
    protected static CollisionTrigger TriggerRide(VRRaycastWalk walk)
    {
        GameObject wheel = Root("wheel", 0, 0, 10);
        wheel.AddComponent<Animator>();
        GameObject gate = Child(wheel, "gate", 0, 0, 10);
        BoxCollider box = gate.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(2, 2, 2);
        gate.AddComponent<AudioSource>();
        CollisionTrigger trigger = gate.AddComponent<CollisionTrigger>();
        trigger.duration = 5;
        trigger.destination = 3;
        trigger.animName = "spin";
        trigger.tripod = walk.gameObject;
        wheel.SetActive(true);
        return trigger;
    }

    protected static GoogleMobileAdsManager AdsManager(string banner = "banner")
    {
        GameObject ads = Root("ads");
        GoogleMobileAdsManager manager = ads.AddComponent<GoogleMobileAdsManager>();
        manager.AndroidBannerAdUnitID = banner;
        manager.AndroidInterstitialAdUnitID = "interstitial";
        manager.AndroidRewardedVideoAdUnitID = "video";
        ads.SetActive(true);
        return manager;
    }
}
