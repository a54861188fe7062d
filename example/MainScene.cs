// The host's main scene: built in code as Unity would load the game's scene. Each object the game
// holds in a serialized field is a child named after that field, with the field's component type;
// lists hold one entry per value the game indexes them by.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public static class MainScene
{
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    // The scene's roots, in the order they wake; a field of one of these types points at the root.
    static readonly Type[] SharedTypes =
    {
        typeof(AudioSystem), typeof(InputSystem), typeof(CameraController), typeof(LevelController), typeof(ViewController), typeof(GameController)
    };

    // Fields the game fills itself at run time, or leaves empty on purpose.
    static readonly HashSet<string> Skipped = new HashSet<string>
    {
        "target", "currentVehicleController", "dynamicObjectsPrefab", "activePSPrefab"
    };

    static readonly string[] ClipNames = { "Menus", "House", "Countdown", "Checkpoint", "RaceWin", "Click", "PanelIn", "PanelOut", "Collision" };

    static readonly Dictionary<Type, Component> shared = new Dictionary<Type, Component>();
    static readonly Dictionary<string, object> prefabs = new Dictionary<string, object>();
    static readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();
    static GameObject prefabHolder;
    static int trackCount;

    /// <summary>
    /// Builds the scene under an inactive root and returns the root; activating it wakes the scene.
    /// </summary>
    public static GameObject Build(ConfigData configData)
    {
        GameObject root = new GameObject("MainScene");
        root.SetActive(false);

        foreach (string name in ClipNames)
        {
            clips[name] = AudioClip.Create(name, 44100, 1, 44100, false);
        }

        foreach (Type type in SharedTypes)
        {
            string name = char.ToLowerInvariant(type.Name[0]) + type.Name.Substring(1);
            shared[type] = Child(root, name, Vector3.zero).AddComponent(type);
        }

        // Prefabs wait under an inactive holder; their copies wake as soon as they are made.
        prefabHolder = Child(root, "prefabs", Vector3.zero);
        prefabHolder.SetActive(false);

        foreach (Type type in SharedTypes)
        {
            Fill(shared[type]);
        }

        ((GameController)shared[typeof(GameController)]).configData = configData;

        // The camera rig: its states (the controller looks the orbit state up by name), a child
        // camera behind it and the animator the states look up.
        GameObject rig = shared[typeof(CameraController)].gameObject;
        rig.AddComponent<Animator>();
        rig.AddComponent<CameraStates.OrbitState>();
        rig.AddComponent<CameraStates.StaticState>();
        CameraStates.FollowState follow = rig.AddComponent<CameraStates.FollowState>();
        follow.clipMoveTime = 0.05f;
        follow.returnTime = 0.4f;
        GameObject camera = Child(rig, "camera", new Vector3(0f, 0f, -6f));
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioListener>();

        return root;
    }

    /// <summary>
    /// Fills every empty serialized field of a game component, base classes included.
    /// </summary>
    static void Fill(Component component)
    {
        for (Type type = component.GetType(); type != null && type.Assembly == typeof(GameController).Assembly; type = type.BaseType)
        {
            foreach (FieldInfo field in type.GetFields(Fields))
            {
                if (field.IsLiteral || !(field.IsPublic || field.IsDefined(typeof(SerializeField), true)) || Skipped.Contains(field.Name) || field.GetValue(component) != null)
                {
                    continue;
                }

                GameObject parent = Parent(component, type, field);
                Type element = field.FieldType.IsArray ? field.FieldType.GetElementType()
                    : field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>) ? field.FieldType.GetGenericArguments()[0] : null;

                if (element == null)
                {
                    if (IsSceneType(field.FieldType))
                    {
                        field.SetValue(component, Make(parent, field.Name, field.FieldType));
                    }
                    continue;
                }
                if (!IsSceneType(element))
                {
                    continue;
                }

                // Component entries stand under a holder named after the list; assets need none.
                GameObject holder = IsAsset(element) ? parent : Child(parent, field.Name, Vector3.zero);
                if (element == typeof(Image))
                {
                    // Track images only hold the sprites the track panel shows.
                    holder.SetActive(false);
                }
                string[] names = Entries(component, field.Name);
                IList list = field.FieldType.IsArray ? Array.CreateInstance(element, names.Length) : (IList)Activator.CreateInstance(field.FieldType);
                for (int i = 0; i < names.Length; i++)
                {
                    object entry = Make(holder, names[i], element);
                    if (field.FieldType.IsArray)
                    {
                        list[i] = entry;
                    }
                    else
                    {
                        list.Add(entry);
                    }
                }
                field.SetValue(component, list);
            }
        }
    }

    static bool IsAsset(Type type)
    {
        return typeof(Texture).IsAssignableFrom(type) || type == typeof(Sprite) || type == typeof(AudioClip);
    }

    static bool IsSceneType(Type type)
    {
        return typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject) || IsAsset(type);
    }

    /// <summary>
    /// Prefabs go to the prefab holder; a button named like a sibling panel field (likeYesButton and
    /// likePanel) goes into that panel, so hiding the panel hides it.
    /// </summary>
    static GameObject Parent(Component component, Type type, FieldInfo field)
    {
        if (field.Name.Contains("Prefab"))
        {
            return prefabHolder;
        }
        string word = new string(field.Name.TakeWhile(char.IsLower).ToArray());
        FieldInfo panel = type.GetField(word + "Panel", Fields);
        if (field.FieldType == typeof(Button) && panel != null && panel.GetValue(component) is Component panelComponent)
        {
            return panelComponent.gameObject;
        }
        return component.gameObject;
    }

    /// <summary>
    /// One entry name per value the game indexes the list by.
    /// </summary>
    static string[] Entries(Component owner, string field)
    {
        switch (field)
        {
            case "vehiclesPrefabs":
            case "vehicleTextures":
                return Enum.GetNames(typeof(VehicleType));
            case "easyTrackControllers":
            case "easyTracksImages":
                return new[] { "easyTrack0", "easyTrack1" };
            case "mediumTrackControllers":
            case "mediumTracksImages":
                return new[] { "mediumTrack0" };
            case "difficultTrackControllers":
            case "difficultTracksImages":
                return new[] { "difficultTrack0" };
            case "iapItemPanelControllers":
                return IAPItemIDs();
            case "sfxAudioSourceControllers":
                return Enum.GetNames(typeof(AudioLayer)).Where(name => name != AudioLayer.Music.ToString()).ToArray();
            case "audioClips":
                return ClipNames;
            case "toggleButtons":
                string group = owner.gameObject.name;
                Type values = group.StartsWith("input") ? typeof(InputMode)
                    : group.StartsWith("gameView") ? typeof(CameraMode)
                    : group.StartsWith("quality") ? typeof(QualityLevel) : typeof(AudioMode);
                return Enum.GetNames(values);
            default:
                return new string[0];
        }
    }

    /// <summary>
    /// The coin packs of the catalog in the file the game server stand-in reads.
    /// </summary>
    static string[] IAPItemIDs()
    {
        string path = Environment.GetEnvironmentVariable("PLAYFAB_TITLE");
        if (string.IsNullOrEmpty(path))
        {
            path = Path.Combine(AppContext.BaseDirectory, "PlayFab", "title.json");
        }
        using (JsonDocument title = JsonDocument.Parse(File.ReadAllText(path)))
        {
            return title.RootElement.GetProperty("catalog").EnumerateArray()
                .Where(item => item.GetProperty("class").GetString() == "IAPItem")
                .Select(item => item.GetProperty("id").GetString()).ToArray();
        }
    }

    /// <summary>
    /// The value for one field or list entry: a shared root, a blank asset, a prefab, or a new child
    /// carrying the type and what Unity's inspector would have set on it.
    /// </summary>
    static object Make(GameObject parent, string name, Type type)
    {
        if (shared.TryGetValue(type, out Component root))
        {
            return root;
        }
        if (type == typeof(AudioClip))
        {
            return clips.TryGetValue(name, out AudioClip clip) ? clip : AudioClip.Create(name, 44100, 1, 44100, false);
        }
        if (typeof(Texture).IsAssignableFrom(type))
        {
            return new Texture2D(1, 1) { name = name };
        }
        if (type == typeof(Sprite))
        {
            return new Sprite { name = name };
        }
        if (parent == prefabHolder && prefabs.TryGetValue(name, out object prefab))
        {
            return prefab;
        }

        object value;
        if (parent.name == "vehiclesPrefabs")
        {
            value = Vehicle(parent, name);
        }
        else if (type == typeof(StageController))
        {
            value = Stage(parent, name);
        }
        else
        {
            GameObject obj = Child(parent, name, Vector3.zero);
            value = Dress(obj, type);
        }

        if (parent == prefabHolder)
        {
            prefabs[name] = value;
        }
        return value;
    }

    static object Dress(GameObject obj, Type type)
    {
        if (type == typeof(GameObject))
        {
            if (obj.name.EndsWith("TracksTitle"))
            {
                string raceType = obj.name.Substring(0, obj.name.Length - "TracksTitle".Length);
                obj.AddComponent<Text>().text = char.ToUpperInvariant(raceType[0]) + raceType.Substring(1);
            }
            if (obj.name == "LoadingPanel")
            {
                obj.AddComponent<Text>().text = "Loading";
            }
            if (obj.name == "collisionPSPrefab")
            {
                obj.AddComponent<ParticleSystem>();
                obj.AddComponent<ParticleSystemAutoDisableBehaviour>();
            }
            return obj;
        }
        if (type == typeof(Transform))
        {
            return obj.transform;
        }
        if (type == typeof(Button) || type == typeof(IAPButton))
        {
            obj.AddComponent<Image>();
            if (obj.name == "titleButtonPrefab")
            {
                obj.AddComponent<RawImage>();
            }
            obj.AddComponent<Button>();
            Child(obj, "label", Vector3.zero).AddComponent<Text>();
            Set(obj.AddComponent<AudioOnClickButtonBehaviour>(), "audioClip", clips["Click"]);
            obj.AddComponent<BounceOnClickBehaviour>();
        }

        Component component = obj.GetComponent(type) ?? obj.AddComponent(type);
        if (component is AudioSourceController source)
        {
            // The audio system drives its own sources.
            source.autoRegister = false;
            AudioSource audioSource = obj.GetComponent<AudioSource>() ?? obj.AddComponent<AudioSource>();
            audioSource.playOnAwake = false;
            audioSource.loop = obj.name == "musicAudioSourceController";
        }
        if (component is Image image && obj.transform.parent.name.EndsWith("TracksImages"))
        {
            image.sprite = new Sprite { name = obj.name };
        }
        if (component is PopUpPanelController)
        {
            obj.AddComponent<PositionPanelBehaviour>();
            AudioInOutPanelBehaviour sounds = obj.AddComponent<AudioInOutPanelBehaviour>();
            Set(sounds, "inAudioClip", clips["PanelIn"]);
            Set(sounds, "outAudioClip", clips["PanelOut"]);
        }
        if (component is LoadingPanelController)
        {
            obj.AddComponent<Text>().text = "Loading";
        }
        if (component is VehicleSelectionScreenController)
        {
            Child(obj, "swipePanel", Vector3.zero).AddComponent<SwipePanelController>();
        }
        if (obj.name == "houseStageController")
        {
            // The house shows only with a race's track.
            obj.AddComponent<MeshRenderer>();
            obj.SetActive(false);
        }
        if (component.GetType().Assembly == typeof(GameController).Assembly)
        {
            Fill(component);
        }
        return component;
    }

    /// <summary>
    /// A vehicle prefab as the car kit sets it up: controller, body, player collider and sound.
    /// </summary>
    static GameObject Vehicle(GameObject parent, string name)
    {
        GameObject vehicle = Child(parent, name, Vector3.zero);
        vehicle.tag = "Player";
        vehicle.layer = (int)CollisionLayer.Player;
        vehicle.AddComponent<MeshRenderer>();
        vehicle.AddComponent<Rigidbody>();
        vehicle.AddComponent<BoxCollider>().size = new Vector3(2f, 1.5f, 4f);
        vehicle.AddComponent<RCC_CarControllerV3>().vehicleType = (VehicleType)Enum.Parse(typeof(VehicleType), name);
        vehicle.AddComponent<VehicleCollisionBehaviour>();
        CameraTargetData cameraTarget = vehicle.AddComponent<CameraTargetData>();
        cameraTarget.distance = 6.5f;
        cameraTarget.height = 2f;
        (vehicle.GetComponent<AudioSource>() ?? vehicle.AddComponent<AudioSource>()).clip = clips["Collision"];
        vehicle.AddComponent<AudioOnCollisionBehaviour>();
        return vehicle;
    }

    /// <summary>
    /// A stage: the garage, or a track whose checkpoints lie 100 units apart straight ahead (+z) of
    /// its spawn point, the last one final, with an out-of-bounds trigger beside the line.
    /// </summary>
    static StageController Stage(GameObject parent, string name)
    {
        int checkpoints = name.StartsWith("easy") ? 3 : name.StartsWith("medium") ? 4 : name.StartsWith("difficult") ? 5 : 0;
        Vector3 position = checkpoints == 0 ? new Vector3(0f, 0f, -500f) : new Vector3(200f * trackCount++, 0f, 0f);
        GameObject obj = Child(parent, name, Vector3.zero);
        obj.transform.position = position;
        obj.AddComponent<MeshRenderer>();
        StageController stage = obj.AddComponent<StageController>();
        stage.spawnPoint = Child(obj, "spawnPoint", Vector3.zero).transform;
        if (checkpoints == 0)
        {
            return stage;
        }

        stage.collectableItemsController = Child(obj, "collectableItemsController", Vector3.zero).AddComponent<CollectableItemsController>();
        stage.collectableItemsController.collectableItemsControllers = new List<CollectableItemController>();
        for (int i = 0; i < checkpoints; i++)
        {
            // The game respawns at the checkpoint's parent, so each checkpoint has its own holder.
            GameObject holder = Child(stage.collectableItemsController.gameObject, "checkpoint" + i, new Vector3(0f, 0f, 100f * (i + 1)));
            GameObject checkpoint = Child(holder, "checkpoint", Vector3.zero);
            checkpoint.layer = (int)CollisionLayer.Collectable;
            checkpoint.tag = (i == checkpoints - 1 ? TagType.FinalCheckpoint : TagType.Checkpoint).ToString();
            checkpoint.AddComponent<MeshRenderer>();
            BoxCollider trigger = checkpoint.AddComponent<BoxCollider>();
            trigger.isTrigger = true;
            trigger.size = new Vector3(20f, 10f, 2f);
            CollectableItemController item = checkpoint.AddComponent<CollectableItemController>();
            Fill(item);
            stage.collectableItemsController.collectableItemsControllers.Add(item);
        }

        GameObject outOfBounds = Child(obj, "outOfBoundsDetector", new Vector3(25f, 0f, 50f * checkpoints));
        BoxCollider bounds = outOfBounds.AddComponent<BoxCollider>();
        bounds.isTrigger = true;
        bounds.size = new Vector3(10f, 10f, 100f * checkpoints + 100f);
        outOfBounds.AddComponent<OutOfBoundsDetector>();
        return stage;
    }

    internal static GameObject Child(GameObject parent, string name, Vector3 localPosition)
    {
        GameObject obj = new GameObject(name);
        obj.transform.parent = parent.transform;
        obj.transform.localPosition = localPosition;
        return obj;
    }

    static void Set(object target, string field, object value)
    {
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo info = type.GetField(field, Fields);
            if (info != null)
            {
                info.SetValue(target, value);
                return;
            }
        }
    }
}
