/*
 * Plays the Level1 scene through Game.Play input lines and checks player movement, the clown
 * reveal, cannon fire, bombs, victim panic, laughing, escape, the score screen and its buttons,
 * quitting, and two steady-motion helpers. The constructor registers a ScoreSO with Scenes, loads
 * Level1, zeroes the mouse position and plays one line before caching the player and victims, so
 * every test starts from the same scene. Get reads private fields of scene components by
 * reflection, and Aim turns a world point into the "x,y" text Play takes as a cursor position.
 * Parallel runs are off because Engine, Game and SceneManager are reached through static calls.
 */
using System.Linq;
using System.Reflection;
using Belnevo.LaughterAssault;
using Belnevo.LaughterAssault.Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Belnevo.LaughterAssault.Tests
{
    // Each test plays Level1 as the example builds it, typing the example's input lines.
    public class GameTests
    {
        /// <summary>
        /// xunit builds a new class instance for each test, so each test registers its own ScoreSO.
        /// </summary>
        private readonly ScoreSO score = ScriptableObject.CreateInstance<ScoreSO>();
        private readonly PlayerIncognito player;
        /// <summary>
        /// Tests index this array 0 to 3 and rely on the order FindObjectsOfType returns matching
        /// the victims' places in Level1.
        /// </summary>
        private readonly Victim[] victims;

        /// <summary>
        /// The player and victims are looked up only after Play("1") has run on the loaded scene.
        /// </summary>
        public GameTests()
        {
            Scenes.Register(score);
            Engine.Load("Level1");
            Input.mousePosition = default;
            Game.Play("1");
            player = GameObject.FindObjectOfType<PlayerIncognito>();
            victims = GameObject.FindObjectsOfType<Victim>();
        }

        /// <summary>
        /// A wrong field name makes GetField return null and GetValue throw a
        /// NullReferenceException; a wrong T throws InvalidCastException.
        /// </summary>
        private static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        /// <summary>
        /// With no using System, Object here is UnityEngine.Object, so components such as Bomb can
        /// be counted.
        /// </summary>
        private static int Count<T>() where T : Object
        {
            return GameObject.FindObjectsOfType<T>().Length;
        }

        /// <summary>
        /// The screen z depth is dropped, giving the cursor prefix of lines such as "700,500 50".
        /// </summary>
        private static string Aim(Vector3 position)
        {
            Vector3 screen = Camera.main.WorldToScreenPoint(position);
            return $"{screen.x},{screen.y}";
        }

        [Fact]
        public void WasdMovesThePlayerExceptWhileTheRevealLasts()
        {
            // Each tuple is a key and its expected x and z change over "key 50"; for example "d
            // 50" from x = 0 should end near x = 5, within 0.2.
            foreach ((string key, float x, float z) in new[] { ("d", 5f, 0f), ("w", 0f, 5f), ("a", -5f, 0f), ("s", 0f, -5f) })
            {
                Vector3 start = player.transform.position;
                Game.Play(key + " 50");
                Assert.Equal(start.x + x, player.transform.position.x, 0.2);
                Assert.Equal(start.z + z, player.transform.position.z, 0.2);
            }
            // The player stays still through "d 45" after the reveal and moves again by the end of
            // "d 10", so the lock ends between 45 and 55 counts after "left".
            Game.Play("left");
            Vector3 revealed = player.transform.position;
            Game.Play("d 45");
            Assert.Equal(revealed, player.transform.position);
            Game.Play("d 10");
            Assert.True(player.transform.position.x > revealed.x);
        }

        [Fact]
        public void LeftRevealsTheClownThenTheCannonThenTheMusic()
        {
            GameObject cannon = Get<GameObject>(player, "cannon");
            AudioSource music = Get<GameObject>(player, "revealedForm").GetComponent<AudioSource>();
            Game.Play("left");
            Assert.True(Get<GameObject>(player, "revealHorn").GetComponent<AudioSource>().isPlaying);
            Assert.False(Get<GameObject>(player, "incognitoForm").activeSelf);
            Assert.True(music.gameObject.activeSelf);
            Assert.False(Get<GameObject>(player, "bombHand").activeSelf);
            // "45" then "10" bracket the point where the cannon and BombDetonation switch on; the
            // music's AudioSource is enabled only after a further "50".
            Game.Play("45");
            Assert.False(cannon.activeSelf || player.GetComponent<BombDetonation>().enabled);
            Game.Play("10");
            Assert.True(cannon.activeSelf && player.GetComponent<BombDetonation>().enabled);
            Assert.False(music.enabled);
            Game.Play("50");
            Assert.True(music.enabled);
        }

        [Fact]
        public void TheCannonFiresTowardTheCursorWithinTheScatterOncePerFireRate()
        {
            // The aim point is 3 units toward -z, so an unscattered shot has yaw 180, and 177 to
            // 183 is the allowed scatter. The first "left" only reveals; after "49", holding "left
            // 50" yields three projectiles, one per fire-rate interval.
            Game.Play(Aim(player.transform.position + new Vector3(0, 0, -3)) + " left");
            Game.Play("49");
            Game.Play("left 50");
            ProjectileScript[] projectiles = GameObject.FindObjectsOfType<ProjectileScript>();
            Assert.Equal(3, projectiles.Length);
            Assert.All(projectiles, p => Assert.InRange(p.transform.rotation.eulerAngles.y, 177f, 183f));
        }

        [Fact]
        public void AProjectileExplodesOnAVictimAndTheExplosionMakesThoseInItsRadiusLaugh()
        {
            // The first "left" reveals, "50" passes the lock, and "left 3" fires one shot at
            // victims[2].
            Game.Play(Aim(victims[2].transform.position) + " left");
            Game.Play("50");
            Game.Play("left 3");
            Assert.Equal(1, Count<ProjectileScript>());
            Game.Play("10");
            // Within "10" the projectile hits and is replaced by one explosion; only victims[2]
            // smiles and panics, and the explosion is gone within a further "100".
            Assert.Equal((0, 1), (Count<ProjectileScript>(), Count<ExplosionScript>()));
            Assert.Equal("smile1", Game.Form(victims[2]));
            Assert.True(victims[2].IsPanicking);
            Assert.All(new[] { victims[0], victims[1], victims[3] }, v => Assert.Equal("neutral", Game.Form(v)));
            Game.Play("100");
            Assert.Equal(0, Count<ExplosionScript>());
        }

        [Fact]
        public void RightPlacesBombsAtTheHandOnePerCooldownUpToTheLimit()
        {
            PlayerBombPlacing placing = GameObject.FindObjectOfType<PlayerBombPlacing>();
            GameObject present = Get<GameObject>(placing, "present");
            // The first bomb lands at bombSpawn and hides the present, which shows again within
            // "55"; a held "right 45" adds only one bomb, and "right 200" stops at three, the
            // limit.
            Game.Play("right");
            Assert.Equal(Get<GameObject>(placing, "bombSpawn").transform.position, GameObject.FindObjectOfType<Bomb>().transform.position);
            Assert.False(present.activeSelf);
            Game.Play("55");
            Assert.True(present.activeSelf);
            Game.Play("right 45");
            Assert.Equal(2, Count<Bomb>());
            Game.Play("right 200");
            Assert.Equal(3, Count<Bomb>());
            Assert.False(present.activeSelf);
        }

        [Fact]
        public void RightAfterTheRevealDetonatesEveryBombAndEveryonePanics()
        {
            // Two bombs are placed during "right 60"; after the reveal and its wait, "right"
            // detonates them instead, one explosion per bomb.
            Game.Play("right 60");
            Game.Play("left");
            Game.Play("55");
            Game.Play("right");
            Assert.Equal((0, 2), (Count<Bomb>(), Count<ExplosionScript>()));
            Assert.All(victims, v => Assert.True(v.IsPanicking));
        }

        [Fact]
        public void APanickingVictimEscapesThroughTheNearestExit()
        {
            // victims[3] heads to an exit past x = 9 within "25", is destroyed by the end of "50"
            // and adds one to the escaped count.
            victims[3].Panic();
            Game.Play("25");
            Assert.True(victims[3].transform.position.x > 9);
            Game.Play("50");
            Assert.True(victims[3] == null);
            Assert.Equal(1, Get<int>(GameObject.FindObjectOfType<VictimManager>(), "escaped"));
        }

        [Fact]
        public void LaughingGoesUpToSmile3WhichIsConvertedAndGoneTwoSecondsLater()
        {
            Victim victim = victims[0];
            victim.Panic();
            // A stage increase of 0 leaves the panic form; each +1 moves one smile on, and a
            // fourth +1 stays at smile3 while converted counts the victim once.
            victim.IncreaseLaughStage(0);
            Assert.Equal("panic", Game.Form(victim));
            foreach (string form in new[] { "smile1", "smile2", "smile3", "smile3" })
            {
                victim.IncreaseLaughStage(1);
                Assert.Equal(form, Game.Form(victim));
            }
            Assert.Equal(1, Get<int>(GameObject.FindObjectOfType<VictimManager>(), "converted"));
            // The victim is destroyed between 95 and 105 counts after reaching smile3.
            Game.Play("95");
            Assert.False(victim == null);
            Game.Play("10");
            Assert.True(victim == null);
        }

        [Fact]
        public void PanicSpreadsFromVictimToVictimAfterTheDelayAndNearTheRevealedClown()
        {
            // Panic reaches victims[0] between 45 and 55 counts later but not victims[2] or
            // victims[3]; moving with "d w 35" spreads nothing, while the reveal in "left 2" makes
            // victims[2] panic.
            victims[1].Panic();
            Game.Play("45");
            Assert.False(victims[0].IsPanicking);
            Game.Play("10");
            Assert.True(victims[0].IsPanicking);
            Assert.False(victims[2].IsPanicking || victims[3].IsPanicking);
            Game.Play("d w 35");
            Assert.False(victims[2].IsPanicking);
            Game.Play("left 2");
            Assert.True(victims[2].IsPanicking);
            Assert.False(victims[3].IsPanicking);
        }

        [Fact]
        public void WhenNoVictimIsLeftTheScoreScreenShowsTheScore()
        {
            // A +3 takes victims[1] straight to conversion; "300" lets the other three escape,
            // giving total 4, converted 1, escaped 3.
            victims[1].IncreaseLaughStage(3);
            GameObject.FindObjectOfType<VictimManager>().EveryonePanics();
            Game.Play("300");
            Assert.Equal((4, 1, 3, "Level1", "Level2"), (score.total, score.converted, score.escaped, score.currentLevel, score.nextLevel));
            Assert.EndsWith("Score | Total: 4 | Converted: 1 | Escaped: 3", Game.Status());
        }

        [Fact]
        public void TheScoreButtonsLoadTheirScenes()
        {
            // The level names are swapped from the constructor's, so Repeat must follow
            // currentLevel and Next must follow nextLevel.
            score.currentLevel = "Level2";
            score.nextLevel = "Level1";
            foreach ((string button, string scene) in new[] { ("Repeat", "Level2"), ("Next", "Level1"), ("ChangeScene", "Level1") })
            {
                // Score is loaded again each round because the previous click left it.
                Engine.Load("Score");
                Game.Play("1");
                Game.Play("click:" + button);
                Assert.Equal(scene, SceneManager.GetActiveScene().name);
            }
        }

        [Fact]
        public void EscapeQuits()
        {
            Game.Play("esc");
            Assert.True(Application.isQuitting);
        }

        [Fact]
        public void ThePresentKeepsItsRotationAndThePasserByRunsLeft()
        {
            Transform hand = GameObject.FindObjectOfType<PlayerBombPlacing>().transform;
            Transform present = GameObject.FindObjectOfType<KeepSteady>().transform;
            // Right-pointing vectors are taken before the cursor moves: the hand must turn by more
            // than 0.5, the present by under 0.001.
            Vector3 right = new Vector3(1, 0, 0), handRight = hand.rotation * right, presentRight = present.rotation * right;
            Transform passerBy = GameObject.FindObjectOfType<Run>().transform;
            Vector3 start = passerBy.position;
            Game.Play("700,500 50");
            Assert.True(Vector3.Distance(handRight, hand.rotation * right) > 0.5f);
            Assert.True(Vector3.Distance(presentRight, present.rotation * right) < 0.001f);
            // During "50" the passer-by covers 2 units, within 0.01, along the direction from its
            // start toward (-30, 0, 0).
            Vector3 way = passerBy.position - start;
            Assert.Equal(2, way.magnitude, 0.01);
            Assert.True(Vector3.Distance(way.normalized, (new Vector3(-30, 0, 0) - start).normalized) < 0.001f);
        }
    }
}
