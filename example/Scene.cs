/*
 * Every root is built inactive, so no script on it or its children gets Awake or OnEnable while
 * its fields are still being filled in. A single SetActive pass after the last object then wakes
 * them root by root, in list order. After that the code alternates between two kinds of step. One
 * acts as the player or a menu would: turning the camera, setting the walk flag, enabling a
 * component or calling a method. The other is Engine.Run, which plays whole 0.02-second frames of
 * Start, triggers, Update and coroutines. Each printed line depends on all the game time run
 * before it, so changing one Run shifts what every later line reports.
 */
#:project ../src/Assembly-CSharp.csproj
#:property ImplicitUsings=disable
#:property Nullable=disable
// Plays the host's part, as a scene load and the player would: builds one scene of the game's
// components, runs the stand-in engine, and prints what the player would see and hear.
using System;
using System.Collections.Generic;
using UnityEngine;

// Starting inactive matters because GameObject.AddComponent wakes a script at once only when its
// object is active in the hierarchy; here Awake and OnEnable wait for the activation loop.
static GameObject Root(string name, float x = 0, float z = 0)
{
    GameObject g = new GameObject(name);
    g.SetActive(false);
    g.transform.position = new Vector3(x, 0, z);
    return g;
}

// The child stays active itself and comes alive with its root. Position is set after SetParent, so
// x and z are world coordinates: the seal marker at (2, 6) under the seal at (2, 6) ends with
// local position zero.
static GameObject Child(GameObject parent, string name, float x = 0, float z = 0)
{
    GameObject g = new GameObject(name);
    g.transform.SetParent(parent.transform);
    g.transform.position = new Vector3(x, 0, z);
    return g;
}

// The collider is added before the script, so it is already on the object when T arrives; T is
// returned so its fields can be set.
static T Box<T>(GameObject g, bool isTrigger, float size = 1) where T : Component, new()
{
    BoxCollider box = g.AddComponent<BoxCollider>();
    box.isTrigger = isTrigger;
    box.size = new Vector3(size, size, size);
    return g.AddComponent<T>();
}

// The scene.
GameObject state = Root("GameState", 0, -100);
Child(state, "ten metres from", 0, -100);
Child(state, "ten metres to", 10, -100);
state.AddComponent<GameState>();

GameObject tripod = Root("tripod");
// Engine.Triggers tests only CharacterController objects against trigger boxes, and this is the
// scene's only one, so the tripod alone sets off the wheel gate and the station.
tripod.AddComponent<CharacterController>();
VRRaycastWalk walk = tripod.AddComponent<VRRaycastWalk>();
RaycastingForTarget look = tripod.AddComponent<RaycastingForTarget>();
Transform camera = Child(tripod, "camera").transform;
camera.gameObject.AddComponent<Camera>();
GameObject cursor = Child(tripod, "cursor");
cursor.AddComponent<SpriteRenderer>();
AudioSource footsteps = cursor.AddComponent<AudioSource>();
walk.icons = new[] { new Sprite { name = "look icon" }, new Sprite { name = "walk icon" } };
GameObject gaze = Root("gaze");
gaze.AddComponent<Movement>().tripod = tripod;

GameObject music = Root("music");
AudioSource musicSource = music.AddComponent<AudioSource>();
SoundController sound = music.AddComponent<SoundController>();

GameObject board = Root("hints", 0, 3);
HintTextDisplay hints = board.AddComponent<HintTextDisplay>();
hints.textBox = board.AddComponent<TextMesh>();
hints.hinttext = new[] { "Look down to stop walking", "Look at a marker to visit it", "Santa flies over the ice" };

GameObject markers = Root("markers");
markers.AddComponent<MarkerManager>().tripod = tripod;
Child(markers, "marker by the station", 10, 85).AddComponent<BoxCollider>();
Child(markers, "marker at the start", 10, 5).AddComponent<BoxCollider>();

GameObject checkpoints = Root("checkpoints");
// Each checkpoint is disabled before its root wakes, so it gets Awake but no OnEnable, and the
// engine gives it no Start or Update until it is enabled.
for (int i = 0; i < 3; i++) Child(checkpoints, "checkpoint " + i).AddComponent<CheckPoint>().enabled = false;

GameObject seal = Root("seal", 2, 6);
Animator sealAnimator = seal.AddComponent<Animator>();
seal.AddComponent<AudioSource>();
EventTypeAction action = seal.AddComponent<EventTypeAction>();
(action.enabled, action.parameter, action.animName, action.duration, action.tripod) = (false, 2, "dive", 2, tripod);
action.thisMarker = Child(seal, "seal marker", 2, 6);

GameObject guide = Root("guide", -2, 6);
guide.AddComponent<Animator>();
EventTypeTutorial tutorial = guide.AddComponent<EventTypeTutorial>();
(tutorial.enabled, tutorial.parameter, tutorial.animName, tutorial.duration, tutorial.tripod) = (false, 1, "wave", 2, tripod);
tutorial.textChange = hints.textBox;
tutorial.newText = new[] { "Look at a marker to walk there.", "Look down to stop." };
tutorial.thisMarker = Child(guide, "guide marker", -2, 6);
tutorial.targrtMarker = Child(guide, "next marker", -2, 20);
tutorial.targrtMarker.SetActive(false);

GameObject wheel = Root("wheel", 0, 40);
Animator wheelAnimator = wheel.AddComponent<Animator>();
// This is a trigger box of size 2 at the wheel. Engine.Triggers sends OnTriggerEnter to scripts on
// both objects when box.Contains first holds for the tripod's position, and OnTriggerExit when it
// stops holding.
CollisionTrigger wheelGate = Box<CollisionTrigger>(Child(wheel, "wheel gate", 0, 40), true, 2);
wheelGate.gameObject.AddComponent<AudioSource>();
(wheelGate.duration, wheelGate.destination, wheelGate.animName, wheelGate.tripod) = (3, 1, "turn", tripod);

GameObject sledge = Root("sledge", 0, 45);
Animator sledgeAnimator = sledge.AddComponent<Animator>();
sledge.AddComponent<AudioSource>();
MotionBetPoints ride = sledge.AddComponent<MotionBetPoints>();
(ride.enabled, ride.startPoint, ride.endPoint, ride.duration) = (false, new Vector3(0, 0, 1), new Vector3(0, 0, 25), new[] { 3f, 4f });
(ride.animName, ride.tripod, ride.delayDistance) = ("ride", tripod, 2);
ride.targrtMarker = Child(sledge, "sledge destinations");
List<SetDestination> destinations = new List<SetDestination>();
for (int i = 0; i < 2; i++)
{
    SetDestination destination = Child(ride.targrtMarker, "destination " + i).AddComponent<SetDestination>();
    (destination.enabled, destination.destinationIndex, destination.tripod) = (false, i, tripod);
    destinations.Add(destination);
}

GameObject santa = Root("santa", 0, 200);
santa.AddComponent<MovementInCircle>();
CollisionEventTrigger station = Box<CollisionEventTrigger>(Root("station", 0, 80), true, 2);
(station.duration, station.tripod, station.santa) = (10, tripod, santa);
// The seat at (5, 80) sits 5 to the side of the station. The sleigh is given no coordinates, so it
// lands at the world origin, because Child places by world position.
Animator sleigh = Child(Child(station.gameObject, "seat", 5, 80), "sleigh").AddComponent<Animator>();
Child(station.gameObject, "reindeer").SetActive(false);

GameObject route = Root("route");
WaypointsManager waypoints = route.AddComponent<WaypointsManager>();
// The four corners of a 10 by 10 square, in order; StartIndex 2 names the third, at (-30, 0, 10).
waypoints.Waypoints = new List<Transform>();
foreach ((float x, float z) in new[] { (-20f, 0f), (-30f, 0f), (-30f, 10f), (-20f, 10f) })
    waypoints.Waypoints.Add(Child(route, "waypoint", x, z).transform);
GameObject walker = Root("walker");
CharacterMove move = walker.AddComponent<CharacterMove>();
(move.WaypointsManager, move.StartIndex, move.follow) = (waypoints, 2, new GameObject("walker's leader"));

GameObject ads = Root("ads");
GoogleMobileAdsManager adsManager = ads.AddComponent<GoogleMobileAdsManager>();
// With non-empty ids the ad classes here load at once; an empty id would raise OnAdFailedToLoad
// instead.
adsManager.AndroidBannerAdUnitID = "banner-unit";
adsManager.AndroidInterstitialAdUnitID = "interstitial-unit";
adsManager.AndroidRewardedVideoAdUnitID = "video-unit";
adsManager.loadAttempts = 3;

// The scene loads: its root objects become active; Santa waits hidden.
foreach (GameObject g in new[] { state, tripod, gaze, music, board, markers, checkpoints, seal, guide, wheel, sledge, station.gameObject, route, walker, ads })
    g.SetActive(true);

// The player and the scene's wiring.
void Walk(bool on)
{
    walk.MoveForward = on;
    walk.ChangeIcon();
}
string Steps() => $"cursor shows {cursor.GetComponent<SpriteRenderer>().sprite.name}, footsteps playing {footsteps.isPlaying}, muted {footsteps.mute}";

// 0.1 s is five frames of 0.02 s. The first frame calls Start on every live script before any
// trigger or Update.
Engine.Run(0.1f);
Console.WriteLine($"settings: sound on {GameState.IsSoundOn}, music on {GameState.IsMusicOn}, distance_10 {GameState.distance_10}");
Console.WriteLine($"music playing: {musicSource.isPlaying}");
hints.TextPopup();
Console.WriteLine($"hint shown: {hints.textBox.text}");

Walk(true);
Engine.Run(1);
Console.WriteLine($"walked ahead for a second: tripod at {tripod.transform.position}, {Steps()}");
// A 30-degree pitch turns the camera's forward down to (0, -0.5, 0.87). One 0.02-second frame then
// gives each script a single Update with that view.
camera.eulerAngles = new Vector3(30, 0, 0);
Engine.Run(0.02f);
Console.WriteLine($"looking down: tripod at {tripod.transform.position}, {Steps()}");
camera.eulerAngles = Vector3.zero;
Walk(false);
Console.WriteLine($"stopped: {Steps()}");
Console.WriteLine($"walker started at waypoint 2 {waypoints.Waypoints[2].position}: now at {walker.transform.position}");

// Enabling an awake component on an active object sends OnEnable at once, and no frame runs before
// the next line. So only calls made up to here can have set the value printed. PlayerPrefs is a
// file that the scene never clears, so the key may also hold a value from an earlier run.
checkpoints.transform.GetChild(1).GetComponent<CheckPoint>().enabled = true;
Console.WriteLine($"checkpoint reached: CheckPointIndex {PlayerPrefs.GetInt("CheckPointIndex")}");

// Each marker is hidden before its script is enabled. Enabling sends OnEnable now, but Start waits
// for the first frame of the next Run, because these scripts were disabled when the others
// started.
action.thisMarker.SetActive(false);
action.enabled = true;
tutorial.thisMarker.SetActive(false);
tutorial.enabled = true;
Engine.Run(0.1f);
Console.WriteLine($"seal selected: dive {sealAnimator.GetInteger("dive")}, sound playing {seal.GetComponent<AudioSource>().isPlaying}");
Console.WriteLine($"guide selected: text \"{hints.textBox.text.Replace("\n", " ")}\", next marker shown {tutorial.targrtMarker.activeSelf}");

Walk(true);
Engine.Run(7);
Console.WriteLine($"walked away: dive {sealAnimator.GetInteger("dive")}, marker shown {action.thisMarker.activeSelf}, event enabled {action.enabled}");
Console.WriteLine($"walked away: wave {guide.GetComponent<Animator>().GetInteger("wave")}, event enabled {tutorial.enabled}");
Console.WriteLine($"walked into the wheel: tripod at {tripod.transform.position} on {tripod.transform.parent.name}, turn {wheelAnimator.GetInteger("turn")}, sound playing {wheelGate.GetComponent<AudioSource>().isPlaying}");
Walk(false);
Engine.Run(3);
// The null-safe reads print none once the tripod has been left with no parent.
Console.WriteLine($"ride over: tripod parent {tripod.transform.parent?.name ?? "none"}, sound playing {wheelGate.GetComponent<AudioSource>().isPlaying}");

// As with the seal and the guide, enabling sends OnEnable at once, and Start follows on the first
// of the next five frames.
destinations[1].enabled = true;
Engine.Run(0.1f);
Console.WriteLine($"destination 1 selected: tripod at {tripod.transform.position} on {tripod.transform.parent.name}, ride {sledgeAnimator.GetInteger("ride")}, look-select on {look.canRaycast}, cursor shown {cursor.activeSelf}");
Engine.Run(4);
Console.WriteLine($"arrived: tripod at {tripod.transform.position}, parent {tripod.transform.parent?.name ?? "none"}, look-select on {look.canRaycast}, cursor shown {cursor.activeSelf}");
Engine.Run(1.1f);
Console.WriteLine($"walked away: ride {sledgeAnimator.GetInteger("ride")}, destinations shown {ride.targrtMarker.activeSelf}");

Walk(true);
Engine.Run(2);
Console.WriteLine($"walked into the station: Santa shown {santa.activeSelf}, walking {walk.MoveForward}, tripod at {tripod.transform.position}, sleigh open {sleigh.GetInteger("open")}");
Engine.Run(5);
Vector3 centre = new Vector3(0, 0, 200);
// Vector3 here has no normalized, so the offset to the centre is scaled by one over its length.
// Two unit vectors less than 0.001 apart mean Santa's forward points at the centre.
Console.WriteLine($"Santa flies at {santa.transform.position}, facing the centre {Vector3.Distance(santa.transform.rotation * Vector3.forward, (centre - santa.transform.position) * (1 / Vector3.Distance(centre, santa.transform.position))) < 0.001f}");
Engine.Run(5.5f);
Console.WriteLine($"journey over: Santa shown {santa.activeSelf}, back at {santa.transform.position}, sleigh open {sleigh.GetInteger("open")}");

Vector3 eye = tripod.transform.position;
// True only when the nearest hit is the marker's own transform, so any collider in between makes
// it false. Child 0 is the marker by the station and child 1 the marker at the start, in the order
// they were added.
bool Sees(int i) => Physics.Raycast(eye, markers.transform.GetChild(i).position - eye, out RaycastHit hit) && hit.transform == markers.transform.GetChild(i);
Console.WriteLine($"look ray from {eye} meets the marker by the station {Sees(0)}, the marker at the start {Sees(1)}");

Engine.Run(3);
Console.WriteLine($"twenty seconds after leaving the wheel: turn {wheelAnimator.GetInteger("turn")}");
Console.WriteLine($"walker now at {walker.transform.position}");

// The static flag is set first and ToggleMusicSettings is called right after, with no frame
// between, so no Update or coroutine runs between the call and the printout.
GameState.IsMusicOn = false;
sound.ToggleMusicSettings();
Console.WriteLine($"music off: playing {musicSource.isPlaying}");
GameState.IsMusicOn = true;
sound.ToggleMusicSettings();
Console.WriteLine($"music on: playing {musicSource.isPlaying}; saved isMusicOn {PlayerPrefs.GetInt("isMusicOn")}");

Console.WriteLine("banner buttons: hide, then show");
adsManager.HideBanner();
adsManager.ShowBanner();
// The ad classes here raise their opening and closing events inside Show, so any callback output
// the manager passes on appears before the next call starts.
adsManager.ShowInterstitial(e => Console.WriteLine("interstitial callback: " + e));
adsManager.ShowRewardedVideo(e => Console.WriteLine("rewarded video callback: " + e));
