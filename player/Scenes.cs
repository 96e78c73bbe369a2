// The start's scenes: each is built from src/'s components with their fields set, as Unity loads a scene. The
// objects have no art: a name, a tag, a collider and their components. Prefabs are kept out of the scene.
using System.Reflection;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each GameObject made here joins PlayerLoop.objects in its constructor; Prefab takes templates
/// back out.
/// </summary>
public static class Scenes
{
    public const string Startup = "startup";
    public const int Port = 8000;

    public static void Build(string name)
    {
        // Names must match exactly, including the differing spellings scence_ and scene_; an
        // unknown name only logs and builds nothing.
        switch (name)
        {
            case Startup:
                var main = new GameObject("Main");
                main.AddComponent<VersionCheck>();
                main.AddComponent<Check>();
                break;
            case "scence_register":
                Register register = new GameObject("Register").AddComponent<Register>();
                foreach (string field in new[] { "input0", "input1", "input2", "input3", "inputserial" })
                    Set(register, field, new GameObject(field).AddComponent<InputField>());
                Set(register, "text", new GameObject("text").AddComponent<Text>());
                break;
            case "scence_Nodevice":
                new GameObject("NoDevice").AddComponent<NoDevice>();
                break;
            case "scence_Hua":
                BuildHua();
                break;
            case "scene_Count":
                BuildCount();
                break;
            default:
                Debug.Log("No scene " + name);
                break;
        }
    }

    static void BuildHua()
    {
        GameObject manager = Pond();
        // The object from Fish() stays out of the scene as a template that CFishSwimControler
        // clones fishCount times, here 8.
        var controler = manager.AddComponent<CFishSwimControler>();
        controler.fish = Fish();
        controler.fishCount = 8;
        var udp = manager.AddComponent<UDPManager_Hua>();
        udp.nPort = Port;
        udp.nMode = 0;
        udp.MouseQipao = Prefab("qipao").AddComponent<ParticleSystem>();
        manager.AddComponent<Problem>();
        manager.AddComponent<WindowMod>();
    }

    static void BuildCount()
    {
        GameObject manager = Pond();
        // At z -10 it lies behind the fish band (z -6 to 4.5) and the swimmers (z 5) as seen from
        // the camera at z 20; its 20 by 12 box around (0, 6) spans x -10 to 10 and y 0 to 12, the
        // whole view.
        var bg = new GameObject("bg") { tag = "bg" };
        bg.transform.position = new Vector3(0, 6, -10);
        Box(bg, new Vector3(20, 12, 1));
        // One effect template is shared: each swimmer's DestroyWugui and the listener's Hittexiao
        // all get this same ParticleSystem hit.
        GameObject effect = Prefab("texiao");
        effect.AddComponent<CreateFishTexiaoManager>();
        var hit = effect.AddComponent<ParticleSystem>();
        GameObject fish = Fish();
        fish.AddComponent<FishSwimManager>();
        var fishManager = manager.AddComponent<FishManager>();
        fishManager.Fish = fish;
        fishManager.FishCount = 8;
        // The turtle and the shark swim in front of the fish band, across the view.
        fishManager.Wugui = Swimmer<wuguirightDotweenPaht>("wugui", hit, new Vector3(2, 1, 1), 40, new Vector3(9, 4, 5), new Vector3(-9, 4, 5));
        // With world +x on the screen's left, the turtle (x 9 to -9, y 4, 40 s) crosses the screen
        // left to right and the shark (x -9 to 9, y 7.5, 30 s) right to left.
        fishManager.Shayu = Swimmer<ShakeBigdowteenPath>("shayu", hit, new Vector3(3, 1, 1), 30, new Vector3(-9, 7.5f, 5), new Vector3(9, 7.5f, 5));
        var udp = manager.AddComponent<UDPManager>();
        udp.nPort = Port;
        udp.nMode = 0;
        udp.Hittexiao = hit;
        manager.AddComponent<Problem>();
        manager.AddComponent<WindowMod>();
        var path = new GameObject("Path");
        // This DOTweenPath has no collider and moves its own object from y 3 to 9 over 20 seconds;
        // GameController gets that transform as its target.
        Path(path, 20, new Vector3(0, 3, 0), new Vector3(0, 9, 0));
        path.AddComponent<GameController>().target = path.transform;
    }

    /// <summary>The camera and the floor that both game scenes share, and the object for their managers.</summary>
    static GameObject Pond()
    {
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        // Size 5 gives a view 10 units tall, y 1 to 11 around the camera's y 6, and 1280 / 720 ×
        // 10 ≈ 17.8 wide, x -8.9 to 8.9, holding CFish's x of -8 to 8.
        camera.AddComponent<Camera>().orthographicSize = 5;
        camera.transform.position = new Vector3(0, 6, 20);
        // Turned half round y, it looks along -z, so world +x shows on the screen's left.
        camera.transform.rotation = new Quaternion(0, 1, 0, 0);
        Box(new GameObject("floor") { tag = "di" }, new Vector3(40, 2.8f, 40)).isTrigger = true;
        return new GameObject("Manager");
    }

    /// <summary>A wandering fish, made in the band, where RandomController moves it from.</summary>
    static GameObject Fish()
    {
        GameObject fish = Prefab("fish");
        fish.transform.position = new Vector3(0, 6, 0);
        fish.AddComponent<RandomController>();
        Box(fish, new Vector3(1, 1, 1));
        return fish;
    }

    static GameObject Swimmer<T>(string tag, ParticleSystem effect, Vector3 size, float duration, params Vector3[] path) where T : MonoBehaviour, new()
    {
        GameObject swimmer = Prefab(tag);
        swimmer.tag = tag;
        swimmer.AddComponent<DestroyWugui>().Texiao = effect;
        Path(swimmer, duration, path);
        Set(swimmer.AddComponent<T>(), "target", swimmer.transform);
        Box(swimmer, size);
        return swimmer;
    }

    static void Path(GameObject obj, float duration, params Vector3[] wps)
    {
        var path = obj.AddComponent<DOTweenPath>();
        path.wps = wps;
        path.duration = duration;
        // Instantiate places a clone at its template's position, so this puts each swimmer's
        // clones at the start of its path.
        obj.transform.position = wps[0];
    }

    static GameObject Prefab(string name)
    {
        var prefab = new GameObject(name);
        PlayerLoop.objects.Remove(prefab);
        // Removing it from PlayerLoop.objects hides the template from name lookups such as
        // Program's type command; only the clones that Instantiate makes join the scene.
        return prefab;
    }

    static Collider Box(GameObject obj, Vector3 size)
    {
        var box = obj.AddComponent<Collider>();
        box.size = size;
        return box;
    }

    static void Set(object component, string field, object value)
    {
        // It finds public and private fields of the runtime type, but not private ones declared in
        // a base class; with no match GetField gives null and SetValue throws.
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
    }
}
