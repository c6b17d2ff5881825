using System;
using System.Linq;
using System.Reflection;
using Spine.Unity;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// A level as its scene holds it: the player (OnCollEnterEvents first, the motor, PlayerController2D,
// DragShot, the auto-attack circle, the star grabber), the camera rig (CameraTracksPlayer, Unlockables
// with the skill tree) and their HUD, the crystal prefab, a treant and a bee.
public static partial class Scenes
{
    // The control layouts PlayerController2D loads from Resources.
    public static void ControlPrefabs()
    {
        Host.Prefab("Prefabs/Controls/Ultimate UI Canvas", go =>
        {
            go.AddComponent<CanvasGroup>();
            go.AddComponent<ControlsFadeIn>();
        });
        Host.Prefab("Prefabs/Controls/Physical Buttons", go =>
        {
            go.AddComponent<CanvasGroup>();
            go.AddComponent<ControlsFadeIn>();
            foreach (string name in new[] { "R", "L", "Jump" })
            {
                Child(go.transform, name).AddComponent<EventTrigger>();
                go.transform.Find(name).gameObject.AddComponent<AddEventTriggerToPhysicalControls>();
            }
        });
    }

    public static void Level()
    {
        var player = new GameObject("Player") { layer = 9 };
        var events = player.AddComponent<OnCollEnterEvents>();
        var motor = player.AddComponent<PlatformerMotor2D>();
        var controller = player.AddComponent<PlayerController2D>();
        var shot = player.AddComponent<DragShot>();
        player.AddComponent<BoxCollider2D>();
        GameObject visual = Child(player.transform, "Visual");
        var skeleton = visual.AddComponent<SkeletonAnimation>();
        events.VisualChild = visual;
        motor.visualChildAnimation = skeleton;
        controller.visualChild = visual;
        var container = new GameObject("SkeletonContainer");
        container.AddComponent<Animation>().clip = new AnimationClip { name = "TeleportIn", length = 0.25f };
        controller.SkeletonContainer = container;
        controller.Arrow = new GameObject("Arrow");
        Child<Animator>(controller.Arrow.transform, "ArrowHead");
        // The attack circle ignores raycasts, so taps go through it.
        GameObject circle = Child(player.transform, "AttackCircle");
        circle.layer = 2;
        circle.AddComponent<CircleCollider2D>().radius = 10;
        circle.AddComponent<AutoAttackTriggerEnter>();

        var rig = new GameObject("CameraRig");
        rig.AddComponent<Animator>();
        GameObject camera = Child(rig.transform, "Main Camera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 1, -10);
        var cam = camera.AddComponent<Camera>();
        cam.orthographic = false;
        cam.fieldOfView = 36;
        var tracker = camera.AddComponent<CameraTracksPlayer>();
        var tree = camera.AddComponent<Unlockables>();

        var dil = new GameObject("Dil");
        dil.AddComponent<Animator>();
        events.Dil = tracker.Dil = dil;
        events.LevelNameGO = Off(new GameObject("LevelName"));
        events.HandPointer = Off(new GameObject("HandPointer"));
        events.SkillTreeCanvasAnim = Off(new GameObject("SkillTreeCanvas")).AddComponent<Animator>();
        events.GestureGuide = Off(new GameObject("GestureGuide"));
        events.GestureGuide.AddComponent<CanvasGroup>();
        events.GestureGuide.AddComponent<Animator>();
        events.barSprites = Sprites("Images/Shared/bar", 4);
        tracker.TimerRadial = Off(new GameObject("TimerRadial"));
        tracker.TimerRadial.AddComponent<Animation>();
        tracker.DoSauCoinsGaloreLevel = Off(new GameObject("DoSauCoins")).AddComponent<Animation>();
        Child<TextMeshProUGUI>(tracker.DoSauCoinsGaloreLevel.transform, "200COINS (2)");
        tracker.PAUSEMENU = Off(new GameObject("PauseMenu"));
        tracker.PAUSEMENU.AddComponent<Animator>();
        tracker.GetMorePowerUps = Off(new GameObject("GetMorePowerUps")).AddComponent<Animator>();
        tracker.PurchaseEvlelorCoinsAnim = Off(new GameObject("PurchaseCoins")).AddComponent<Animator>();
        tracker.CannotContactServerAnim = Off(new GameObject("CannotContactServer")).AddComponent<Animator>();
        tracker.SkillTree = Off(new GameObject("SkillTree"));
        tracker.TOOCLOSESmudge = Off(new GameObject("TooClose"));
        tracker.RevitalizeGO = Off(new GameObject("Revitalize"));
        tracker.AutoAttackChingaari = Off(new GameObject("AutoAttackSparks"));
        // The vector jump's tutorial, shown when the tree closes after that skill is bought.
        tracker.VectorTUTGO = Off(new GameObject("VectorTUT"));
        tracker.VectorTUTGO.AddComponent<Animation>();
        Child<Image>(tracker.VectorTUTGO.transform, "Image");
        tree.SkillInfoUIAnim = Off(new GameObject("SkillInfo")).AddComponent<Animation>();
        tree.SkillInfoUIAnim.gameObject.AddComponent<Image>();
        tree.MasterText = new GameObject("MasterText").AddComponent<TextMeshProUGUI>();
        tree.MasterText.gameObject.AddComponent<Button>();
        // Every node of the tree and its skill button, which opens the skill's panel (C2 has no skill; the
        // first defence button is no field of Unlockables); the master button buys the skill shown.
        foreach (string pair in new[] { "R1 OneJump", "R2 TwoJump", "R3 ThreeJump", "C1 VectorJump", "C2", "L1 OneDamage", "L2 TwoDamage",
            "L3 ThreeDamage", "L4 FourDamage", "L5 FiveDamage", "LL1 OneAttractor", "LL2 TwoAttractor", "LC1 OneRecharge",
            "LC2 TwoRecharge", "LC3 ThreeRecharge", "RR1 OneDefence", "RR2 TwoDefence", "RR3 ThreeDefence" })
        {
            string[] names = pair.Split(' ');
            typeof(Unlockables).GetField(names[0]).SetValue(tree, SkillNode(names[0]));
            GameObject button = new GameObject(names[0] + "Skill").AddComponent<Image>().gameObject;
            typeof(Unlockables).GetField(names[0] + "Skill")?.SetValue(tree, button);
            if (names.Length > 1) button.AddComponent<Button>().onClick.AddListener(() => tree.SkillClick(names[1]));
        }
        tree.MasterText.GetComponent<Button>().onClick.AddListener(tree.MasterSkill);
        // The hero's star grabber, its circle off until the attractor skill; like the attack circle it ignores raycasts.
        tree.StarGrabberScript = Child<StarGrabber>(player.transform, "StarGrabber");
        tree.StarGrabberScript.gameObject.layer = 2;
        tree.StarGrabberScript.GrabCircle = tree.StarGrabberScript.gameObject.AddComponent<CircleCollider2D>();
        tree.StarGrabberScript.GrabCircle.enabled = false;
        events.CrystalGO = Crystal();
        Treant("Treant", 28, new Vector3(14, 0, 0));
        Bee(new Vector3(12, 3, 0));
        rig.AddComponent<SawWave>().Camera = cam;
        foreach (Component behaviour in new Component[] { events, controller, shot, tracker, tree }) Wire(behaviour);
    }

    // The crystal prefab that hits and kills spray.
    public static GameObject Crystal()
    {
        return Host.Prefab(null, go =>
        {
            go.name = "Crystal";
            go.AddComponent<Rigidbody2D>();
            go.AddComponent<MonsterCrystalTorque>();
        });
    }

    // A treant (its kind in its name; on layer 28 a treant guard) under the walker whose Animator moves
    // it: its caption and health bar under "GameObject", its model's Animator under ROT2, and the
    // confetti of its death.
    public static TreantMovement Treant(string name, int layer, Vector3 position)
    {
        var walker = new GameObject(name + "Walker") { tag = "Monster" };
        walker.transform.position = position;
        walker.AddComponent<Animator>();
        GameObject treant = Child(walker.transform, name);
        treant.layer = layer;
        treant.AddComponent<CircleCollider2D>();
        Transform bar = Child(treant.transform, "GameObject").transform;
        Child<TextMeshPro>(Child(bar, "TEXTPARENT").transform, "Text").gameObject.AddComponent<Animation>();
        Child<SpriteRenderer>(bar, "enemyhealthbar_0").gameObject.AddComponent<Animation>();
        Transform model = Child<Animator>(Child(Child(treant.transform, "ROT2").transform, "Rig").transform, "Model").transform;
        Child<SkinnedMeshRenderer>(model, "Mesh");
        var movement = treant.AddComponent<TreantMovement>();
        movement.Confetti = Child<ParticleSystem>(treant.transform, "Confetti");
        return movement;
    }

    // A hornet bee (layer 10): its stinger first, its model, health bar, caption and death cloud.
    public static BeeDamage Bee(Vector3 position)
    {
        var go = new GameObject("Bee") { tag = "Monster", layer = 10 };
        go.transform.position = position;
        Child<ParticleSystem>(go.transform, "Stinger");
        go.AddComponent<CircleCollider2D>();
        go.AddComponent<Animator>();
        var sting = go.AddComponent<MonsterBee>();
        sting.StingerAudioSource = go.AddComponent<AudioSource>();
        sting.StingerSoundEffect = Resources.Load<AudioClip>("Sounds/Stinger");
        var bee = go.AddComponent<BeeDamage>();
        bee.MonsterBee = Child(go.transform, "BeeModel");
        bee.EnemyHealthBar = Child<SpriteRenderer>(go.transform, "HealthBar").gameObject;
        bee.EnemyHealthBar.AddComponent<Animation>();
        bee.deathCloud = Child(go.transform, "DeathCloud");
        bee.barSprites = Sprites("Images/Shared/bar", 4);
        bee.TextAboveTxt = Child<TextMeshPro>(go.transform, "Text");
        bee.TextAboveTxt.gameObject.AddComponent<Animation>();
        return bee;
    }

    // A skill-tree node: a sprite with the unlocked mark as its second child.
    static GameObject SkillNode(string name)
    {
        var go = new GameObject(name);
        go.AddComponent<SpriteRenderer>();
        Child(go.transform, "Locked");
        Off(Child(go.transform, "Unlocked"));
        return go;
    }

    // Gives each Inspector reference still empty (an object, an engine component or an array of them)
    // an object of its own, as the scene's editor wiring would.
    static void Wire(Component behaviour)
    {
        foreach (FieldInfo f in behaviour.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type type = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
            bool engineType = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) && type.Assembly == typeof(GameObject).Assembly;
            if (!engineType || f.GetValue(behaviour) != null || f.IsDefined(typeof(HideInInspector)))
            {
                continue;
            }
            if (f.FieldType.IsArray)
            {
                Array array = Array.CreateInstance(type, 4);
                for (int i = 0; i < 4; i++)
                {
                    array.SetValue(Made(f.Name + i, type), i);
                }
                f.SetValue(behaviour, array);
            }
            else
            {
                f.SetValue(behaviour, Made(f.Name, type));
            }
        }
    }

    static object Made(string name, Type type)
    {
        var go = new GameObject(name);
        return type == typeof(GameObject) ? go : go.AddComponent(type);
    }
}

// The camera rig's "SawWave" animation as the host plays it: while the rig's Animator is enabled it
// holds the camera's field of view at the level's value each frame, as the clip does in the game.
public class SawWave : MonoBehaviour
{
    public Camera Camera;
    public float FieldOfView = 36;

    void LateUpdate()
    {
        if (GetComponent<Animator>().enabled) Camera.fieldOfView = FieldOfView;
    }
}
