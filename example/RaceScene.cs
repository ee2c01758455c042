/*
 * Builds a race scene in code. Build gives Fill to Engine.Load as the loading callback. Fill makes
 * the ground, a player car with a trigger body, the sound and graphic children, a camera with
 * image effects and a virtual camera, and a managers object. It also adds notice and timer texts,
 * plus an inactive race whose checkpoints sit in a row ahead of a start trigger. Box and
 * Checkpoint make collider objects and UIText makes text children. The public fields keep the
 * parts a caller reads after loading.
 */
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part: builds one race scene of the game's real components, as a scene file would hold them.
/// </summary>
public class RaceScene
{
    /// <summary>
    /// Box puts every trigger on layer 2. The ground mask 1 &lt;&lt; 0 = 1 and the wall mask 1
    /// &lt;&lt; 8 = 256 that Fill gives the vehicle both leave layer 2 out.
    /// </summary>
    public const int GroundLayer = 0, WallLayer = 8, TriggerLayer = 2;

    public GameObject player, race, starter, camera, managers;
    public ControlVehicle vehicle;
    public Racer racer;
    public Text notification, timer;

    /// <summary>
    /// The fields of s are set only when Engine.Load runs the callback, so they stay null until
    /// then.
    /// </summary>
    public static RaceScene Build(string sceneName = "HW1", int checkpoints = 3)
    {
        RaceScene s = new RaceScene();
        Engine.Load(sceneName, () => s.Fill(checkpoints));
        return s;
    }

    public static GameObject Box(string name, Vector3 position, Vector3 size, bool trigger = false, Transform parent = null, string tag = "Untagged")
    {
        // The layer follows the trigger flag: triggers go on TriggerLayer and solid boxes on
        // GroundLayer.
        GameObject g = new GameObject(name) { tag = tag, layer = trigger ? TriggerLayer : GroundLayer };
        // The parent is set before the position, so position is a world position even for a child.
        g.transform.parent = parent;
        g.transform.position = position;
        BoxCollider c = g.AddComponent<BoxCollider>();
        c.size = size;
        c.isTrigger = trigger;
        return g;
    }

    void Fill(int checkpointCount)
    {
        // The centre z is 1000 and the depth is 2200, so the ground spans z -100 to 2100 and x
        // -200 to 200, with its top face at y 0.
        Box("Ground", new Vector3(0, -0.5f, 1000), new Vector3(400, 1, 2200));

        player = new GameObject("Player") { tag = "Player" };
        // A 0.4-high collider centred at y 0.5 has its bottom at 0.3, just above the ground top.
        player.transform.position = new Vector3(0, 0.5f, 0);

        Rigidbody rb = player.AddComponent<Rigidbody>();
        rb.useGravity = false;
        player.AddComponent<BoxCollider>().size = new Vector3(2, 0.4f, 4);
        // The body shares the Player tag and has a trigger box of the same size as the solid
        // collider on its parent.
        GameObject body = new GameObject("Racer") { tag = "Player" };
        body.transform.SetParent(player.transform, false);
        racer = body.AddComponent<Racer>();
        racer.isPlayer = true;
        BoxCollider bodyCollider = body.AddComponent<BoxCollider>();
        bodyCollider.size = new Vector3(2, 0.4f, 4);
        bodyCollider.isTrigger = true;
        GameObject graphic = new GameObject("Graphic");
        graphic.transform.SetParent(body.transform, false);
        GameObject stoplight = new GameObject("Stoplight");
        stoplight.transform.SetParent(graphic.transform, false);
        stoplight.AddComponent<MeshRenderer>();
        GameObject sounds = new GameObject("Sounds");
        sounds.transform.SetParent(player.transform, false);
        // Each name becomes one child under Sounds with its own AudioSource.
        foreach (string n in new[] { "sound_crashLow", "sound_crashMed", "sound_crashHigh", "sound_scraping", "sound_engine", "sound_turning", "sound_boost" })
        {
            GameObject g = new GameObject(n);
            g.AddComponent<AudioSource>();
            g.transform.SetParent(sounds.transform, false);
        }
        vehicle = player.AddComponent<ControlVehicle>();
        vehicle.vehiGraphic = graphic.transform;
        // The vehicle's ground mask includes only layer 0, and its scrape mask includes only layer
        // 8.
        vehicle.layerMask = 1 << GroundLayer;
        vehicle.scrapableLayerMask = 1 << WallLayer;

        camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        camera.AddComponent<CinemachineBrain>();
        foreach (System.Type t in new[] { typeof(Colorful.LensDistortionBlur), typeof(Colorful.FastVignette), typeof(Colorful.Glitch), typeof(Colorful.HueSaturationValue), typeof(Colorful.Negative) })
            camera.AddComponent(t);
        GameObject vcam = new GameObject("CM vcam");
        vcam.AddComponent<CinemachineCollider>();
        // The virtual camera lives on its own object, and RacingCamera gets it as
        // cinemachineVirtualCamera.
        camera.AddComponent<RacingCamera>().cinemachineVirtualCam = vcam.AddComponent<CinemachineVirtualCamera>();

        managers = new GameObject("Managers");
        managers.AddComponent<RaceManager>();
        managers.AddComponent<TimesManager>();
        managers.AddComponent<LanguageManager>();
        managers.AddComponent<AudioSource>();
        managers.AddComponent<MusicMaster>();

        GameObject canvas = new GameObject("Canvas");
        notification = UIText("RaceNotification", canvas.transform);
        // The shadow text is a second Text under the same canvas, linked to the notice through the
        // tbg field.
        notification.gameObject.AddComponent<UINotification>().tbg = UIText("RaceNotificationShadow", canvas.transform);
        timer = UIText("Timer", canvas.transform);
        timer.gameObject.AddComponent<AudioSource>();
        timer.gameObject.AddComponent<UITimer>();

        GameObject track = new GameObject("Track");
        race = new GameObject("Race");
        // The race is made inactive before Race and the checkpoints are added. Its components
        // therefore get no Awake or OnEnable, and its children stay inactive, until something
        // activates the race.
        race.SetActive(false);
        Race r = race.AddComponent<Race>();
        r.respawns = true;
        r.checkpoints = new Transform[checkpointCount];
        for (int i = 0; i < checkpointCount; i++)
        {
            bool last = i == checkpointCount - 1;
            // Checkpoint i sits at z = 150 + 150i, so with 3 it gives 150, 300 and 450, and the
            // last one is named Finish. Each checkpoint adds 15 to extraTime.
            GameObject cp = Checkpoint(last ? "Finish" : "Checkpoint " + (i + 1), new Vector3(0, 2, 150 + 150 * i), race.transform, 15);
            cp.GetComponent<RaceCheckpoint>().finishLine = last;
            r.checkpoints[i] = cp.transform;
        }
        // The start sits under Track, not under race, so it stays active while the race is off. It
        // stands at z 30 and gives an extraTime of 30.
        starter = Checkpoint("Race Start", new Vector3(0, 2, 30), track.transform, 30);
        starter.GetComponent<RaceCheckpoint>().startThisRace = race;
    }

    static GameObject Checkpoint(string name, Vector3 position, Transform parent, float extraTime)
    {
        // Each checkpoint is a trigger slab 400 wide, 10 high and 2 deep, the full width of the
        // ground.
        GameObject cp = Box(name, position, new Vector3(400, 10, 2), true, parent);
        cp.AddComponent<RaceCheckpoint>().extraTime = extraTime;
        new GameObject(name + " Graphic").transform.SetParent(cp.transform, false);
        return cp;
    }

    static Text UIText(string name, Transform parent)
    {
        GameObject g = new GameObject(name);
        g.transform.SetParent(parent, false);
        return g.AddComponent<Text>();
    }
}
