// The host that does Unity's part: the Game scene's levels and runners. A level is laid straight along +z from a track
// string, one character per 0.5 units (see Track), starting at z = -2; the runners start at z = 0.
using System.Collections.Generic;
using BaseGame;
using UnityEngine;
using static Build;

public static partial class Scenes
{
    /// Level 1: points every 3 units; a step (0.4 high) at z 13.5..14 then a gap at z 14..15, both cleared by one tap; the end at z 30.
    public const string Level1 = "====|=====|==c==|==c==|=====|==S__|=====|==v==|==c==|=====|=====P=====";
    /// Level 2, the tutorial: a wall (HelpObj, 2.2 high, Help2Obj before it) that takes a double jump, hint triggers, rope, ladder.
    public const string Level2 = "====|=====|==c==|=====|====W|=====|1=2=3|4====|r===R|d===D|E====|=====|=====P=====";
    /// Level 3, the hazards: step and gap, spring, barrel, spike, laser, and a ball generator rolling spike balls back down the track.
    public const string Level3 = "====|=====|==S__|=====|=p===|=====|==b==|=====|==k==|=====|==l==|=====|=====|====g|=====|=====P=====";
    public const int LevelCount = 16;

    /// Track characters: '=' ground, '_' gap, '|' path point, 'P' last path point, 'S' step, 'W' HelpObj wall, 'c' coin,
    /// 'v' save point, 'p' spring, 'b' barrel, 'k' spike, 'l' laser, 'g' ball generator, '1'..'4' hint triggers, r R d D E rope/ladder triggers.
    public static string Track(int level)
    {
        if (level == 1) return Level1;
        if (level == 2) return Level2;
        if (level == 3) return Level3;
        var s = "====|=====";
        for (int i = 0; i < 1 + level % 3; i++) s += "|==c==";
        s += "|==S__";
        for (int i = 0; i < 2 + level % 4; i++) s += "|=====";
        return s + "|=====P=====";
    }

    static Level[] Levels(Transform prefabs)
    {
        var ball = Box("spike ball", prefabs, Vector3.zero, new Vector3(0.4f, 0.4f, 0.4f), Vector3.zero, 11).gameObject;
        ball.transform.rotation = Quaternion.Euler(0, 180, 0);
        ball.AddComponent<SpikeBall>()._body = ball.AddComponent<Rigidbody>();
        Set(ball.AddComponent<AutoDestroy>(), "duration", 12f);
        var list = new Level[LevelCount];
        for (int i = 0; i < LevelCount; i++)
            list[i] = MakeLevel(i + 1, Track(i + 1), (RouteHandler.pathAnimType)(i % 3), ball);
        return list;
    }

    static readonly Dictionary<char, string> Triggers = new Dictionary<char, string> {
        ['1'] = "Help3Obj", ['2'] = "HelpTap2", ['3'] = "HelpDoubleTap2", ['4'] = "HelpsFinished",
        ['r'] = "ropeTrigger", ['R'] = "ropeTriggerExit", ['d'] = "ladderTrigger", ['D'] = "ladderTriggerExit", ['E'] = "ladderTriggerExit2" };

    static Level MakeLevel(int n, string track, RouteHandler.pathAnimType type, GameObject ball)
    {
        var t = Go("Level" + n, null).transform;
        var level = t.gameObject.AddComponent<Level>();
        var route = Go("Route", t).AddComponent<RouteHandler>();
        route.pathType = type;
        var points = new List<Transform>();
        Transform hints = null;
        const float cell = 0.5f, z0 = -2;
        int run = -1;
        for (int i = 0; i <= track.Length; i++)
        {
            char c = i < track.Length ? track[i] : '_';
            float z = z0 + i * cell, zc = z + cell / 2;
            if (c != '_' && run < 0) run = i;
            if (c == '_' && run >= 0)
            {
                float a = z0 + run * cell, len = (i - run) * cell;
                Box("Ground", t, new Vector3(0, 0, a + len / 2), new Vector3(3, 0.5f, len), new Vector3(0, -0.25f, 0), 8);
                run = -1;
            }
            var at = new Vector3(0, 0, zc);
            switch (c)
            {
                case '|': case 'P':
                    var p = Go("P" + points.Count, route.transform, new Vector3(0, 0, z), typeof(PathPoint)).transform;
                    Go("Target", p); Go("Tile", p);
                    points.Add(p);
                    break;
                case 'S': Box("Step", t, at, new Vector3(3, 0.4f, cell), new Vector3(0, 0.2f, 0), 8); break;
                case 'W':
                    Box("HelpObj", t, at, new Vector3(3, 2.2f, cell), new Vector3(0, 1.1f, 0), 8);
                    Box("Help2Obj", t, new Vector3(0, 0, z - 0.1f), new Vector3(3, 0.6f, 0.1f), new Vector3(0, 1.6f, 0), 8, true);
                    break;
                case 'c':
                    var coin = Go("Coin", t, at);
                    Set(coin.AddComponent<Rotator>(), "rotationSpeed", 2f, "Axis", Vector3.up);
                    Box("CoinCollider", coin.transform, Vector3.zero, new Vector3(3, 0.6f, 0.3f), new Vector3(0, 0.3f, 0), 0, true, "coin");
                    break;
                case 'v': Box("SavePoint", t, at, new Vector3(3, 1, 0.2f), new Vector3(0, 0.5f, 0), 0, true, "savePoint"); break;
                case 'p': Box("Spring", t, at, new Vector3(3, 0.1f, cell), new Vector3(0, 0.05f, 0), 0, false, "spring").gameObject.AddComponent<Spring>().jumpforce = 10; break;
                case 'b': Box("Barrel", t, at, new Vector3(0.8f, 0.5f, 0.4f), new Vector3(0, 0.25f, 0), 11); break;
                case 'k': Box("Spike", t, at, new Vector3(3, 0.2f, 0.3f), new Vector3(0, 0.1f, 0), 11); break;
                case 'l': Box("Laser", t, at, new Vector3(3, 0.3f, 0.1f), new Vector3(0, 0.15f, 0), 11, true); break;
                case 'g': Go("BallGenerator", t, new Vector3(0, 0.3f, zc)).AddComponent<BallGenerator>().ballRef = ball; break;
                default:
                    if (Triggers.TryGetValue(c, out var name))
                    {
                        var parent = c <= '4' ? (hints = hints ?? Go("HelpTriggers", t).transform) : t;
                        Box(name, parent, at, new Vector3(3, 1, 0.2f), new Vector3(0, 0.5f, 0), 0, true);
                    }
                    break;
            }
        }
        route.pathObjects = points.ToArray();
        level._route = route;
        level.pathAnimationType = true;
        level.isBonusLevel = n == 11 || n == 16;
        level.failTriggerDepth = n == 3 ? -2 : -1;
        float end = points[points.Count - 1].localPosition.z;
        level.endPodiums = new[] { Podium(t, 1, 0, 0.6f, end + 2), Podium(t, 2, -1.2f, 0.4f, end + 2), Podium(t, 3, 1.2f, 0.2f, end + 2) };
        level.endPodiums[0].AddComponent<testingCollision>();
        level.endCamPos = Go("EndCamPos", t, new Vector3(0, 3, end - 3)).transform;
        if (n == 1) TestRunner(t, route);
        return level;
    }

    /// A podium whose object sits on its top face, so a runner placed at its position stands on it.
    static GameObject Podium(Transform t, int place, float x, float h, float z)
        => Box("Podium" + place, t, new Vector3(x, h, z), new Vector3(1, h, 1), new Vector3(0, -h / 2, 0)).gameObject;

    /// Level 1's TestPlayer, a walker (1 unit/s along its right axis, turned to face +z) beside the racing player: marked AI,
    /// it stops at the last point and ends no race.
    static void TestRunner(Transform t, RouteHandler route)
    {
        var tp = Go("TestPlayer", t, new Vector3(0, 0, -1));
        tp.transform.rotation = Quaternion.Euler(0, -90, 0);
        var body = Box("Body", tp.transform, new Vector3(0, 0.25f, 0), new Vector3(0.3f, 0.5f, 0.3f), Vector3.zero, 9).gameObject;
        Go("Model", body.transform, typeof(Animator));
        var p = tp.AddComponent<TestPlayer>();
        p._rigidBody = body.AddComponent<Rigidbody>();
        p.isAi = true;
        Set(p, "_rHandler", route);
    }

    /// A runner: Player on the root (the transform Player moves), characters with a Body (Rigidbody, BoxCollider on layer 9,
    /// the collision checks, an Animator child, a pointer with "pointer (1)" and a TextMesh); the player also has
    /// PlayerSelection with one character per upgrade and a ragdoll.
    static Player Runner(string name, bool ai, float speed, Vector3 pos)
    {
        var r = Go(name, null, pos).transform;
        var p = r.gameObject.AddComponent<Player>();
        p.isAi = ai;
        p.speed = speed;
        var chars = new GameObject[ai ? 1 : Upgrades];
        for (int i = 0; i < chars.Length; i++)
        {
            var ch = chars[i] = Go(ai ? "Runner" : "Char" + i, r);
            var body = Box("Body", ch.transform, new Vector3(0, 0.25f, 0), new Vector3(0.3f, 0.5f, 0.3f), Vector3.zero, 9).gameObject;
            var rb = body.AddComponent<Rigidbody>();
            Go("Model", body.transform, new Vector3(0, -0.25f, 0), typeof(Animator));
            var ptr = Go("Pointer", body.transform, new Vector3(0, 0.8f, 0), typeof(TextMesh)).transform;
            Go("pointer (1)", ptr, typeof(SpriteRenderer));
            if (i == 0) { p._rBody = rb; p.rankTxt = ptr.GetComponent<TextMesh>(); }
            if (ai)
            {
                var ac = body.AddComponent<AiCollisionCheck>();
                ac._player = p; ac.pointer = ptr;
                body.AddComponent<PathHoleCheck>()._player = p;
            }
            else
            {
                var g = body.AddComponent<GroundCheck>();
                g._player = p; g.pointer = ptr;
                var pc = body.AddComponent<PlayerCollisionCheck>();
                pc._player = p; pc.rBody = rb;
            }
        }
        if (!ai)
        {
            r.gameObject.AddComponent<PlayerSelection>().players = chars;
            var rag = Go("Ragdoll", r, new Vector3(0, 0.25f, 0));
            Go("Hips", rag.transform, typeof(Rigidbody));
            p._ragDolBody = rag;
        }
        return p;
    }
}
