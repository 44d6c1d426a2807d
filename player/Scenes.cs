// The start's scenes, built in code as a level's scene file would hold them: 0 the menu (empty: the
// level selection is not in this code), 1 the demo level with a tutorial, 2 the same layout without
// one and with a gold target. Tiles are 5 units; the camera looks down on x (right) and z (up).
using UnityEngine;

public static class Scenes
{
    /// <summary>The root that holds the track pieces outside a blockade.</summary>
    static Transform railways;

    public static string Build(int index)
    {
        if (index != 1 && index != 2)
            return "Menu";

        var camera = Make("Main Camera", 0, 2.5f, y: 180);
        camera.AddComponent<Camera>();
        camera.AddComponent<NoiseMovement>();
        camera.AddComponent<mobileIntegration>();
        var world = camera.AddComponent<WorldUpdater>();
        world.tutorial = index == 1 ? "Tap a light to hold a train, a switch to turn it and the rocks to blow them up. Bring each train to the station of its colour!" : "";
        world.minClicks = 1;
        world.numTNT = 1;
        world.targetMoney = index == 2 ? 100 : 0;
        railways = Make("Railways", 0, 0).transform;

        // The red train's line, west to east along z = 0, under the traffic light and over the
        // crossing to the switch: straight on to the red station, or round to the blue one.
        Straight(-20, 0, 0);
        Straight(-15, 0, 0);
        var light1 = Straight(-10, 0, 0);
        var light2 = Straight(-5, 0, 0);
        Box(Make("Railway_1x1_cross", 0, 0, railways), 5, 5).gameObject.AddComponent<Railway_1x1_cross>();
        Straight(5, 0, 0);
        Switch(12.5f, -2.5f);
        Station("station_red", 20, 0, 1, Color.red);
        Straight(15, -10, 90);
        Station("station_blue", 15, -15, 2, new Color(0, 0, 1, 1));

        // The blue train's line, north to south along x = 0: the rock blockade, the crossing, then
        // the curve east to the blue station.
        Straight(0, 20, 90);
        Rocks(0, 10);
        Straight(0, -5, 90);
        Box(Make("Railway_2x2_curve", 2.5f, -12.5f, railways), 10, 10).gameObject.AddComponent<Railway_2x2_curve>();
        Straight(10, -15, 0);

        TrafficLight(-7.5f, 5, light1, light2);
        Train("train_red", -20, 0, 0, 1, Color.red);
        Train("train_blue", 0, 20, 90, 2, new Color(0, 0, 1, 1));
        return "Level_1_" + index;
    }

    static GameObject Make(string name, float x, float z, Transform parent = null, float y = 0, float yaw = 0, string tag = "Untagged")
    {
        var o = new GameObject(name);
        o.tag = tag;
        o.transform.position = new Vector3(x, y, z);
        o.transform.rotation = Quaternion.Euler(0, yaw, 0);
        o.transform.parent = parent;
        return o;
    }

    static Collider Box(GameObject o, float width, float depth, float height = 1)
    {
        var box = o.AddComponent<Collider>();
        box.size = new Vector3(width, height, depth);
        return box;
    }

    static GameObject Show(GameObject o, Color color)
    {
        o.AddComponent<Renderer>().material.color = color;
        return o;
    }

    static GameObject Plane(Transform parent, float x, float z)
    {
        var plane = Show(Make("hilight_plane", x, z, parent, 0.1f), Color.white);
        plane.AddComponent<HighlightPlane>();
        return plane;
    }

    /// <summary>A straight piece; yaw 0 runs along x, yaw 90 along z.</summary>
    static GameObject Straight(float x, float z, float yaw, Transform parent = null, string name = "Railway_1x1", string tag = "Untagged")
    {
        var piece = Make(name, x, z, parent ?? railways, 0, yaw, tag);
        Box(piece, 5, 5);
        piece.AddComponent<Railway_1x1>();
        return piece;
    }

    static void Station(string name, float x, float z, int color, Color look)
    {
        Show(Straight(x, z, 0, null, name), look).GetComponent<Railway_1x1>().color = color;
    }

    /// <summary>Turned 180 degrees: entered from the west on the top row, straight on to the east
    /// or round to the south edge of the east column.</summary>
    static void Switch(float x, float z)
    {
        var group = Make("Railway_bifurc", x, z);
        var moving = Make("bifurc", x, z, group.transform);
        moving.AddComponent<Animation>().length = 1;
        var piece = Make("Railway_2x2_bifurc", x, z, moving.transform, 0, 180);
        Box(piece, 10, 10);
        var bifurc = piece.AddComponent<Railway_2x2_bifurc>();
        Show(Make("railways_bifurc_a_01", x, z, piece.transform), Color.white);
        Show(Make("railways_bifurc_b_01", x, z, piece.transform), Color.white);
        Plane(group.transform, x, z);
        var lever = Show(Make("lever", x - 6, z - 4), Color.white);
        lever.AddComponent<Animation>().length = 0.5f;
        // The level's setup hands the switch its lever.
        bifurc.setPalanca(lever);
    }

    static void Rocks(float x, float z)
    {
        var rocks = Make("Railway_rocks", x, z, null, 2);
        Box(rocks, 5, 15);
        rocks.AddComponent<AudioSource>();
        for (int i = 1; i >= -1; i--)
            Straight(x, z + 5 * i, 90, rocks.transform, "via", "via");
        Plane(rocks.transform, x, z);
        Show(Make("explosion", x, z, rocks.transform, 3), new Color(1, 0.5f, 0, 1));
        Show(Make("explode_plane", x, z, rocks.transform, 0.2f), new Color(0.2f, 0.2f, 0.2f, 1));
        Show(Make("dynamite_01", x, z, rocks.transform, 2), Color.red);
        Show(Make("rocks", x, z, rocks.transform, 1), new Color(0.5f, 0.5f, 0.5f, 1)).AddComponent<Animation>().length = 1;
        rocks.AddComponent<Rocks>();
    }

    static void TrafficLight(float x, float z, GameObject piece1, GameObject piece2)
    {
        var post = Make("Semaforo", x, z, null, 2);
        Box(post, 5, 5);
        post.AddComponent<SemaforoClicker>();
        var light = Show(Make("Traffic_light_01", x, z, post.transform, 2), Color.white);
        Show(Make("light_flare", x, z, light.transform, 3), Color.green);
        Plane(post.transform, x, z);
        var semaforo = light.AddComponent<Semaforo>();
        semaforo.tramo1 = piece1;
        semaforo.tramo2 = piece2;
        semaforo.textRojo = new Texture2D { name = "traffic_light_red" };
        semaforo.textGreen = new Texture2D { name = "traffic_light_green" };
        semaforo.greenlight_clip = new AudioClip { name = "greenlight" };
    }

    /// <summary>A train heading along its yaw's right vector, with its leading wheel 1 unit ahead
    /// of its centre and the other 1 unit behind.</summary>
    static void Train(string name, float x, float z, float yaw, int color, Color look)
    {
        var train = Show(Make(name, x, z, null, 0, yaw, "Player"), look);
        train.AddComponent<TrainMovement>().color = color;
        var ahead = Quaternion.Euler(0, yaw, 0) * Vector3.right;
        for (int i = 0; i < 2; i++)
        {
            var wheel = Make("wheel", x + ahead.x * (1 - 2 * i), z + ahead.z * (1 - 2 * i), train.transform, 0, yaw, "trainpoint");
            // A point, so that it leaves one piece in the same step as it enters the next.
            Box(wheel, 0, 0, 0);
            wheel.AddComponent<TrainWheelsMove>().tipo_rueda = i;
        }
    }
}
