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
// DragShot, the auto-attack circle), the camera (CameraTracksPlayer, Unlockables) and their HUD.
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
        tree.SkillInfoUIAnim = Off(new GameObject("SkillInfo")).AddComponent<Animation>();
        tree.SkillInfoUIAnim.gameObject.AddComponent<Image>();
        tree.MasterText = new GameObject("MasterText").AddComponent<TextMeshProUGUI>();
        tree.MasterText.gameObject.AddComponent<Button>();
        tree.R2 = SkillNode("R2");
        tree.R3 = SkillNode("R3");
        tree.R2Skill = new GameObject("R2Skill").AddComponent<Image>().gameObject;
        tree.R3Skill = new GameObject("R3Skill").AddComponent<Image>().gameObject;
        foreach (Component behaviour in new Component[] { events, controller, shot, tracker, tree }) Wire(behaviour);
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
