/*
 * Register puts one builder delegate per scene name into Engine.scenes; Engine.Load clears the old
 * objects and runs the builder for the requested name. Level builds a top-down camera, two exit
 * doors, and inactive explosion, projectile and bomb templates for components to clone. It then
 * adds the victims, a passer-by and the player's nested body parts. Score builds the score screen
 * from texts and buttons. Set fills fields by reflection, so each string must match a field on the
 * component exactly. All scenes share one ScoreSO, which is how values can reach the score scene
 * across loads.
 */
using System.Reflection;
using Belnevo.LaughterAssault;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

namespace Belnevo.LaughterAssault.Example
{
    // Builds the scenes in code, with the values an Inspector would set.
    public static class Scenes
    {
        public static void Register(ScoreSO score)
        {
            // Each level gets four victim positions, and the two levels name each other as
            // nextLevel.
            Engine.scenes["Level1"] = () => Level(score, "Level2", new Vector3(-3, 0, 2), new Vector3(-1, 0, 2), new Vector3(4, 0, -2), new Vector3(8, 0, 4));
            Engine.scenes["Level2"] = () => Level(score, "Level1", new Vector3(-6, 0, -4), new Vector3(-2, 0, 5), new Vector3(3, 0, 5), new Vector3(6, 0, -5));
            Engine.scenes["Score"] = () => Score(score);
        }

        private static GameObject Make(string name, Vector3 localPosition = default, GameObject parent = null, bool active = true)
        {
            GameObject made = new GameObject(name);
            // The parent is attached before localPosition is set, so the offset is measured from
            // the parent; parent?.transform gives null for root objects.
            made.transform.parent = parent?.transform;
            made.transform.localPosition = localPosition;
            // Inactive objects are not live, so Engine.Find skips them and they get no Start or
            // Update; this keeps the templates out of play while they can still be cloned.
            made.SetActive(active);
            return made;
        }

        // Fills a field as Unity's serializer would, private or not.
        private static void Set(object target, string field, object value)
        {
            // GetField sees public, protected and private fields of the component's own class but
            // not private fields of its base classes; an unmatched name makes GetField return null
            // and SetValue then throws NullReferenceException.
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        }

        private static void Level(ScoreSO score, string nextLevel, params Vector3[] victimPositions)
        {
            // Twenty units up and pitched 90 degrees about x, the camera looks straight down; with
            // orthographicSize 10 and the stub's 600-pixel height, one world unit spans 600 / 20 =
            // 30 pixels.
            GameObject camera = Make("Camera", new Vector3(0, 20, 0));
            camera.tag = "MainCamera";
            camera.transform.rotation = Quaternion.Euler(90, 0, 0);
            camera.AddComponent<Camera>().orthographicSize = 10;
            Make("Exit").AddComponent<Exit>();
            foreach (float x in new[] { -12f, 12f })
            {
                // Two trigger spheres of radius 1 at x = -12 and x = 12, tagged "Exit".
                GameObject exit = Make("Door", new Vector3(x, 0, 0));
                exit.tag = "Exit";
                Collider door = exit.AddComponent<Collider>();
                door.radius = 1;
                door.isTrigger = true;
            }

            GameObject explosion = Make("Explosion", active: false);
            explosion.AddComponent<ExplosionScript>().radius = 3;
            GameObject projectile = Make("Projectile", active: false);
            // The projectile's own Rigidbody and the explosion template are wired in before any
            // cloning, so the stub's Instantiate can remap the rigidbody reference to the clone's
            // copy.
            ProjectileScript projectileScript = projectile.AddComponent<ProjectileScript>();
            projectileScript.rigidbody = projectile.AddComponent<Rigidbody>();
            projectile.AddComponent<Collider>().radius = 0.2f;
            projectileScript.explosionPrefab = explosion;
            projectileScript.moveSpeed = 40;
            projectileScript.panicRadius = 2;
            GameObject bomb = Make("Bomb", active: false);
            Set(bomb.AddComponent<Bomb>(), "explosionPrefab", explosion);

            VictimManager victimManager = Make("VictimManager").AddComponent<VictimManager>();
            Set(victimManager, "panicDelay", 1f);
            Set(victimManager, "panicRadius", 3f);
            Set(victimManager, "clownPanicRadius", 3f);
            Set(victimManager, "nextLevel", nextLevel);
            Set(victimManager, "scoreSO", score);
            // Parallel arrays: index i pairs a form with its speed, so "panic" gets 4 through the
            // fields "panicForm" and "panicFormSpeed"; only index 0, "neutral", starts active, so
            // Game.Form first reports "neutral".
            string[] forms = { "neutral", "panic", "smile1", "smile2", "smile3" };
            float[] speeds = { 0, 4, 3, 2, 1 };
            foreach (Vector3 position in victimPositions)
            {
                GameObject victim = Make("Victim", position);
                victim.AddComponent<NavMeshAgent>();
                // No radius or trigger set here, so each victim is a 0.5-radius solid sphere.
                victim.AddComponent<Collider>();
                Victim script = victim.AddComponent<Victim>();
                for (int i = 0; i < forms.Length; i++)
                {
                    Set(script, forms[i] + "Form", Make(forms[i], default, victim, i == 0));
                    Set(script, forms[i] + "FormSpeed", speeds[i]);
                }
            }
            // The passer-by starts at (0, 0, 9), walks at speed 2, and is steered by Run.
            GameObject passerBy = Make("PasserBy", new Vector3(0, 0, 9));
            passerBy.AddComponent<NavMeshAgent>().speed = 2;
            passerBy.AddComponent<Run>();

            // The player starts at (0, 0, -6), near the bottom of the camera's view.
            GameObject player = Make("Player", new Vector3(0, 0, -6));
            player.AddComponent<Rigidbody>();
            player.AddComponent<Collider>();
            player.AddComponent<playerMovingScript>();
            PlayerIncognito incognito = player.AddComponent<PlayerIncognito>();
            player.AddComponent<BombDetonation>();
            GameObject body = Make("Body", default, player);
            // Rotated 90 degrees about x, so every child of Body inherits the tilt; a child's
            // local +y ends up pointing along world +z while the player itself is unrotated.
            body.transform.localRotation = Quaternion.Euler(90, 0, 0);
            // The clown form starts hidden and its AudioSource disabled.
            GameObject clown = Make("Clown", default, body, false);
            clown.AddComponent<AudioSource>().enabled = false;
            GameObject horn = Make("Horn", default, body);
            horn.AddComponent<AudioSource>();
            // The cannon starts inactive; the muzzle sits 1.2 units along the cannon's local y,
            // which the Body tilt turns into 1.2 units along world +z.
            GameObject cannon = Make("Cannon", default, body, false);
            playerAimingScript aiming = cannon.AddComponent<playerAimingScript>();
            aiming.parentObject = player;
            aiming.projectilePrefab = projectile;
            aiming.shooter = Make("Muzzle", new Vector3(0, 1.2f, 0), cannon);
            aiming.scatter = 3;
            GameObject hand = Make("Hand", default, body);
            PlayerBombPlacing placing = hand.AddComponent<PlayerBombPlacing>();
            Set(placing, "parentObject", player);
            Set(placing, "bombSpawn", Make("BombSpawn", new Vector3(0, 1, 0), hand));
            Set(placing, "bombPrefab", bomb);
            Set(placing, "bombCooldown", 1f);
            // At most 3 bombs, with a 1-second cooldown; the bomb spawns 1 unit along the hand's
            // local y.
            Set(placing, "bombLimit", 3);
            GameObject present = Make("Present", new Vector3(0, 0.5f, 0), hand);
            present.AddComponent<KeepSteady>();
            Set(placing, "present", present);
            // The disguise is built active and is the starting form, while the hidden clown built
            // above is the revealed form.
            Set(incognito, "incognitoForm", Make("Disguise", default, body));
            Set(incognito, "revealedForm", clown);
            Set(incognito, "cannon", cannon);
            Set(incognito, "bombHand", hand);
            Set(incognito, "revealHorn", horn);
            Set(incognito, "revealDuration", 1f);
            Set(incognito, "clownMusicDelay", 2f);
        }

        /// <summary>
        /// No camera, player or victims here, so Game.Status prints only time, scene name and the
        /// texts; the Repeat, Next and ChangeScene buttons can be pressed with click:NAME.
        /// </summary>
        private static void Score(ScoreSO score)
        {
            Make("Exit").AddComponent<Exit>();
            ScoreScene scoreScene = Make("ScoreScene").AddComponent<ScoreScene>();
            Set(scoreScene, "score", score);
            Set(scoreScene, "total", Make("Total").AddComponent<TMP_Text>());
            Set(scoreScene, "converted", Make("Converted").AddComponent<TMP_Text>());
            Set(scoreScene, "escaped", Make("Escaped").AddComponent<TMP_Text>());
            Set(scoreScene, "repeat", Make("Repeat").AddComponent<Button>());
            Set(scoreScene, "nextLevel", Make("Next").AddComponent<Button>());
            GameObject changeScene = Make("ChangeScene");
            changeScene.AddComponent<Button>();
            // ChangeScene gets a plain Button beside its script, and its target scene is Level1.
            Set(changeScene.AddComponent<ChangeSceneButton>(), "sceneName", "Level1");
        }
    }
}
