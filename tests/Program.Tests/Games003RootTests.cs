/*
 * Tests that load each game scene through a shared host, drive it with clicks, mouse presses,
 * direct trigger messages and clock steps, then check the shared Score, the overlay texts and
 * BVController state. Play, Shown, GameOver and MouseAt are the common load, read and input
 * helpers used by every game test. The second class starts from the app instead: it pays the days,
 * opens the game list, plays two games and reads the stored records back from the server store,
 * checking each name, score and user id.
 */
using System.Collections.Generic;
using System.Linq;
using EyeYogaV2.Bahaviour;
using EyeYogaV2.Engine;
using JALLERO.Stero;
using StandIn.Player;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using SceneManager = EyeYogaV2.Engine.SceneManager;

namespace Program.Tests
{
    /// <summary>The games at the root of 003: each loaded by SceneManager from the scene list and its prefab.</summary>
    public class Games003RootTests : GameTest
    {
        /// <summary>
        /// The host's part: the start scene's resident objects (no boot), the training type (0 tss
        /// ... 4 sjcj) with its check data already fetched, the scene list read, then the game
        /// loaded by its name as the game list loads it.
        /// </summary>
        private static GameObject Play(string scene, int stage, float polymerization = 0f)
        {
            // The one polymerization argument fills both polymerization and dispersed, so
            // Play(scene, 1, 20f) sets both to 20, while disPix is fixed at 30 for every game.
            return LoadGame(scene, stage, new TreatManager.AdjuectData { disPix = 30, polymerization = polymerization, dispersed = polymerization }, 0);  // no session countdown
        }


        /// <summary>The value an overlay slot (time, score, level) shows.</summary>
        internal static string Shown(GameObject slot)
        {
            // The value Text is taken from the slot's second child, so a slot laid out differently
            // throws or reads the wrong text.
            return slot.transform.GetChild(1).GetComponent<Text>().text;
        }

        /// <summary>
        /// True only while the game-over panel is active; tests read it after letting the game's
        /// clock run out.
        /// </summary>
        private static bool GameOver
        {
            get { return BVController.UI.GameOverPanel.activeSelf; }
        }

        /// <summary>A mouse click at the screen point: the button goes down for a frame, then up.</summary>
        private static void MouseAt(Vector2 screen)
        {
            // The position is set before the press so the one-frame click lands on that screen
            // point.
            Host.SetMousePosition(screen);
            Host.PressKey(KeyCode.Mouse0);
        }

        [Fact]
        public void Find_the_same_picture()
        {
            GameObject main = Play("rhs_zhaoxiangtong", 1);
            var game = main.GetComponent<GameController_zhaoxiangtong>();
            // button(true) gives the first button whose index matches the centre animal's, and
            // button(false) the first that differs; First throws if no such button exists.
            System.Func<bool, GameObject> button = same => game.btnList.First(b =>
                (b.GetComponent<Btn_zhaoyuanjin>().index == game.centerAnimal.GetComponent<CenterAnimal_zhaoxiangtong>().index) == same);
            Host.Click(button(true));
            Assert.Equal(5, Score);
            Assert.Equal("5", Shown(BVController.UI.ScoreText));
            Host.Click(button(false));
            // A right pick adds 5 and a wrong one takes 1 away, so 5 drops to 4.
            Assert.Equal(4, Score);
            // Running 181 seconds in half-second steps lets the game's clock run out.
            Host.Run(181f, 0.5f);
            Assert.True(GameOver);
        }

        [Fact]
        public void Pick_the_point_that_stands_out()
        {
            GameObject main = Play("lts_bianshishibiao", 2);
            var game = main.GetComponent<LtsBianshishibiao>();
            // Exactly one layer from 1 to 26 shows its image, and Single throws if none or several
            // do; dPad child (layer - 1) is that layer's button.
            System.Func<int> target = () => Enumerable.Range(1, 26).Single(l => game.randomPoint.randomImages[l].activeSelf);
            float disPix = BVController.changeDisPix;
            Host.Click(game.dPad.transform.GetChild(target() - 1).GetChild(0).gameObject);
            Assert.Equal(100, Score);
            // The wrong pick is the first shown point that is not the target.
            int wrong = Enumerable.Range(0, 26).First(i => i != target() - 1 && game.list_gos[i].activeSelf);
            Host.Click(game.dPad.transform.GetChild(wrong).GetChild(0).gameObject);
            Assert.Equal(100, Score);
            // A wrong pick leaves the score alone but widens the disparity by
            // GameParam.stereopsis, for example from 30 to 30 + stereopsis, and the new target
            // carries minus that value as its offset.
            Assert.Equal(disPix + GameParam.stereopsis, BVController.changeDisPix);
            Assert.Equal(-BVController.changeDisPix, game.randomPoint.GetOffset(target()));
            Host.Run(181f, 0.5f);
            Assert.True(GameOver);
        }

        [Fact]
        public void Every_point_can_be_the_target_and_can_show()
        {
            GameObject main = Play("lts_bianshishibiao", 2);
            var game = main.GetComponent<LtsBianshishibiao>();
            var targets = new HashSet<int>();
            var shown = new HashSet<int>();
            // 300 rounds give every one of the 26 points many chances to be drawn as the target
            // and as a shown point.
            for (int round = 0; round < 300; round++)
            {
                int target = Enumerable.Range(1, 26).Single(l => game.randomPoint.randomImages[l].activeSelf);
                targets.Add(target);
                shown.UnionWith(Enumerable.Range(0, 26).Where(i => game.list_gos[i].activeSelf && i != target - 1));
                // Each round shows exactly 8 of the 26 points, the target among them.
                Assert.Equal(8, game.list_gos.Count(g => g.activeSelf));
                Host.Click(game.dPad.transform.GetChild(target - 1).GetChild(0).gameObject);
            }
            Assert.Equal(26, targets.Count);
            Assert.Equal(26, shown.Count);
        }

        [Fact]
        public void Pick_the_fruit_that_stands_out()
        {
            GameObject main = Play("lts_jianshuiguo", 2);
            var point = main.GetComponentInChildren<RandomPoint>();
            // Layers 2 to 5 are searched: layer(true) is the first whose offset equals minus the
            // current disparity, and layer(false) the first whose offset does not.
            System.Func<bool, int> layer = right => Enumerable.Range(2, 4).First(l => (point.GetOffset(l) == -BVController.changeDisPix) == right);
            // The image position is taken as relative to the screen centre, so half the screen
            // size is added to turn it into a screen point for the mouse.
            System.Action<int> click = l => MouseAt(point.randomImages[l].position + new Vector2(Screen.width / 2, Screen.height / 2));
            click(layer(true));
            Assert.Equal(100, Score);
            float disPix = BVController.changeDisPix;
            click(layer(false));
            // Here a wrong pick takes 100 off, so 100 falls back to 0 while the disparity grows by
            // one stereopsis step.
            Assert.Equal(0, Score);
            Assert.Equal(disPix + GameParam.stereopsis, BVController.changeDisPix);
            click(layer(true));
            Assert.Equal("100", Shown(BVController.UI.ScoreText));
            Host.Run(181f, 0.5f);
            Assert.True(GameOver);
            // The score left at the end of play stays at 100.
            Assert.Equal(100, Score);
        }

        [Fact]
        public void Find_near_and_far()
        {
            GameObject main = Play("lts_zhaoyuanjin", 2);
            // A short run first, so the stereo images have their offsets before they are read.
            Host.Run(0.2f);
            var game = main.GetComponentInChildren<ShaderController>();
            // The active image with the largest absolute offset is the nearest one and is the
            // right pick.
            System.Func<SteroUI> nearest = () => game.steroUIs.Where(s => s.gameObject.activeSelf).OrderByDescending(s => Mathf.Abs(s.offset)).First();
            // The smallest absolute offset is captured before any click, so the later check
            // compares against the value from before the wrong pick.
            float far = Mathf.Abs(game.steroUIs.Min(s => Mathf.Abs(s.offset)));
            Host.Click(nearest().gameObject);
            // One more step lets the click be handled before the score is read.
            Host.Step(0.02f);
            Assert.Equal(1, Score);
            SteroUI notNext = game.steroUIs.Where(s => s.gameObject.activeSelf).OrderBy(s => Mathf.Abs(s.offset)).First();
            Host.Click(notNext.gameObject);
            Host.Step(0.02f);
            Assert.Equal(1, Score);
            // The wrongly picked image moves one stereopsis step further from the smallest offset
            // seen before the click.
            Assert.Equal(far + GameParam.stereopsis, Mathf.Abs(notNext.offset));
            Host.Run(181f, 0.5f);
            Assert.True(GameOver);
        }

        [Fact]
        public void Image_3D_motion()
        {
            GameObject main = Play("rhs_tuxiang3dyundong", 1, 20f);
            var game = main.GetComponent<TuXiang3DYDManager>();
            // BtnBg opens the background picker, and picking Bg3 both sets sprite bgs[3] and
            // closes the picker again.
            Host.Click(main.transform.Find("BtnBg").gameObject);
            Assert.True(game.bgImg.activeSelf);
            Host.Click(main.transform.Find("BgPicker/Bg3").gameObject);
            Assert.Same(game.bgs[3], game.bg.GetComponent<Image>().sprite);
            Assert.False(game.bgImg.activeSelf);
            GameObject bigger = main.transform.Find("BtnBigger").gameObject;
            // Holding BtnBigger for two seconds between pointer down and up grows the icon until
            // its x scale is 1, checked to two decimals.
            Host.PointerDown(bigger, Host.ScreenPointOf(bigger));
            Host.Run(2f);
            Host.PointerUp(bigger, Host.ScreenPointOf(bigger));
            Assert.Equal(1f, game.icon.transform.localScale.x, 2);
            // BtnSanKaiJiHe turns the start toggle on and starts movement model 3, unpaused.
            Host.Click(main.transform.Find("BtnSanKaiJiHe").gameObject);
            Assert.True(game.toggleStart.isOn);
            Assert.Equal(3, BVController.Instance.move.model);
            Assert.False(BVController.Instance.move.pause);
        }

        [Fact]
        public void Feed_the_puppy()
        {
            GameObject main = Play("rhs_weixiaogou", 1, 20f);
            var game = main.GetComponent<WeiXiaoGou>();
            // The right food is whichever of Up and Down has the larger absolute offset; on a tie
            // food(true) gives Down.
            System.Func<bool, GameObject> food = right =>
                (Mathf.Abs(game.Up.GetComponent<SteroUI>().offset) > Mathf.Abs(game.Down.GetComponent<SteroUI>().offset)) == right ? game.Up : game.Down;
            Assert.Equal(1, BVController.Instance.move.model);
            Host.Click(food(true));
            Assert.Equal(5, Score);
            Assert.Equal(1, BVController.Instance.move.model);
            Host.Click(food(false));
            Assert.Equal(5, Score);
            // A wrong feed keeps the score at 5 and moves the movement model from 1 to 2.
            Assert.Equal(2, BVController.Instance.move.model);
            Host.Run(181f, 0.5f);
            Assert.True(GameOver);
        }

        [Fact]
        public void Cannon_and_coloured_eggs()
        {
            GameObject main = Play("tss_dacaidan", 0);
            var game = main.GetComponentInChildren<Tss_001_MainControl>();
            Assert.Equal("1", Shown(BVController.UI.GuanKaText));
            System.Func<Tss_001_BulletAction> fire = () =>
            {
                // Every shot is fired by a press at (960, 900), and the newest bullet found is
                // returned for the hit test.
                MouseAt(new Vector2(960, 900));
                return Object.FindObjectsOfType<Tss_001_BulletAction>().Last();
            };
            GameObject egg = game.ballArray.Single(b => b.activeSelf);
            // The hit is delivered as a direct OnTriggerEnter2D message with the egg's collider,
            // so no physics contact is needed.
            fire().SendMessage("OnTriggerEnter2D", egg.GetComponent<Collider2D>());
            Assert.Equal(5, Score);
            // After 3.5 seconds level 2 is shown with two eggs and 10 shells.
            Host.Run(3.5f);
            Assert.Equal("2", Shown(BVController.UI.GuanKaText));
            Assert.Equal(2, game.ballArray.Count(b => b.activeSelf));
            Assert.Equal("10", game.paodanText.text);
            float alpha = AlphaManager.alpha;
            // A shot that hits nothing leaves the score unchanged and lowers AlphaManager.alpha by
            // 0.05.
            fire();
            Host.Run(2.5f);
            Assert.Equal(5, Score);
            Assert.Equal(alpha - 0.05f, AlphaManager.alpha, 3);
            // Nine more shots plus the one before use up all 10 shells, and the game is over once
            // they have flown.
            for (int i = 0; i < 9; i++)
            {
                fire();
            }
            Host.Run(2.5f);
            Assert.True(GameOver);
        }

        [Fact]
        public void Shoot_the_bubbles()
        {
            GameObject main = Play("tss_sheqiqiu", 0);
            // The assert fails if no bubble appears, and one extra step runs before its position
            // is read.
            Assert.True(Host.RunUntil(() => Object.FindObjectOfType<Tss_003_BallAction>() != null));
            Host.Step(0.02f);
            Transform bubble = Object.FindObjectOfType<Tss_003_BallAction>().transform;
            // The bubble's world position is turned into a screen point with the current camera so
            // the press lands on it.
            MouseAt(BVController.CurrentCamera.WorldToScreenPoint(bubble.position));
            Assert.Equal(5, Score);
            // A Unity object compares as false once destroyed, so the hit bubble is gone.
            Assert.False(bubble);
            float alpha = AlphaManager.alpha;
            // A press in the corner misses: the score stays at 5 and alpha falls by 0.05.
            MouseAt(new Vector2(5, 5));
            Assert.Equal(5, Score);
            Assert.Equal(alpha - 0.05f, AlphaManager.alpha, 3);
            // This game needs 601 seconds before it ends.
            Host.Run(601f, 0.5f);
            Assert.True(GameOver);
        }

        [Fact]
        public void Fly_through_the_doors()
        {
            GameObject main = Play("sjcj_zhishengjifeiya", 4);
            var game = main.GetComponentInChildren<Sjcj_005_MainAction>();
            var bg = game.bg.GetComponent<Sjcj_005_bgRoll>();
            // At the start the background does not roll and the grating shows its first material.
            Assert.False(bg.enabled);
            var grating = main.GetComponentInChildren<Games_sjjx_feiya.BgAction>();   // the stimulation grating
            Assert.Same(grating.mat_group[0], grating.GetComponent<RawImage>().material);
            // After 5.1 seconds the background rolls and the body is simulated.
            Host.Run(5.1f);
            Assert.True(bg.enabled);
            Assert.True(game.GetComponent<Rigidbody2D>().simulated);
            MouseAt(new Vector2(400, 300));
            // A press sets the upward speed to exactly 5.
            Assert.Equal(5f, game.GetComponent<Rigidbody2D>().velocity.y);
            Transform wall = Object.FindObjectOfType<Sjcj_005_MoveAction>().transform;
            // Flying through the door scores 50, and touching WallUp ends the game with the score
            // unchanged.
            game.SendMessage("OnTriggerEnter2D", wall.Find("Door").GetComponent<Collider2D>());
            Assert.Equal(50, Score);
            game.SendMessage("OnTriggerEnter2D", wall.Find("WallUp").GetComponent<Collider2D>());
            Assert.True(GameOver);
            Assert.Equal(50, Score);
        }

        [Fact]
        public void Collect_the_golden_eggs()
        {
            GameObject main = Play("pickingeggs", 3);
            var game = main.GetComponentInChildren<Sjjx_010_MainAction>();
            Collider2D basket = game.basket_obj.GetComponent<Collider2D>();
            Collider2D ground = main.transform.Find("Canvas/GroundPlane").GetComponent<Collider2D>();
            // Each call waits for a new egg, steps once and returns it.
            System.Func<Sjjx_010_EggAction> egg = () =>
            {
                Assert.True(Host.RunUntil(() => Object.FindObjectOfType<Sjjx_010_EggAction>() != null));
                Host.Step(0.02f);
                return Object.FindObjectOfType<Sjjx_010_EggAction>();
            };
            // The catch is sent as a trigger message with the basket's collider.
            egg().SendMessage("OnTriggerEnter2D", basket);
            Host.Step(0.02f);
            Assert.Equal("1", Shown(BVController.UI.ScoreText));
            // The first basket egg turns visible with the first catch.
            Assert.True(game.basket_egg_grounp[0].activeSelf);
            egg();
            Assert.Equal(1, Score);   // the catch stays stored for the record once the next egg is out
            // Five eggs dropped on the ground end the game, and the score reads 0 after each drop.
            for (int i = 0; i < 5; i++)
            {
                egg().SendMessage("OnTriggerEnter2D", ground);
                Host.Step(0.02f);
                Assert.Equal(0, Score);
            }
            Assert.True(GameOver);
        }

        [Fact]
        public void Star_detective()
        {
            GameObject main = Play("stardetective", 3);
            // Level0 on the map opens the game view.
            Host.Click(main.transform.Find("map/Map/Scroll View/Viewport/Content/Level0").gameObject);
            Transform game = main.transform.Find("game");
            Assert.True(game.gameObject.activeSelf);
            Transform level = game.Find("Level/Viewport/Content").GetChild(0);
            // Only buttons that are enabled in the first level count as targets, and there are
            // five.
            var targets = Enumerable.Range(0, level.childCount).Select(i => level.GetChild(i)).Where(t => t.GetComponent<Button>().enabled).ToList();
            Assert.Equal(5, targets.Count);
            Host.Click(targets[0].gameObject);
            Transform answers = game.Find("Single/Answer/Viewport/Content");
            // Finding a target marks exactly one answer.
            Assert.Equal(1, answers.Cast<Transform>().Count(a => a.GetChild(0).gameObject.activeSelf));
            // A click on the level itself hits no target and takes 20 seconds from the 180 a fresh
            // level shows.
            Host.Click(level.gameObject);
            Host.Step(0.02f);
            Assert.Equal("160", Shown(BVController.UI.TimeText));
            foreach (Transform t in targets.Skip(1))
            {
                Host.Click(t.gameObject);
            }
            Assert.True(BVController.UI.levelCompletePanel.activeSelf);
            Host.Run(181f, 0.5f);                              // the clock stops on the win: no game over hides the panel
            Assert.True(BVController.UI.levelCompletePanel.activeSelf);
            Assert.False(GameOver);
            // Finishing Level0 raises the best level to 1, and the reload after a reset to 0
            // proves the value was saved.
            Assert.Equal(1, Edata.stardetective_level_max);
            Edata.stardetective_level_max = 0;
            Edata.load_stardetective();
            Assert.Equal(1, Edata.stardetective_level_max);
            // The panel button goes back to the map, and Level1 then runs out its clock.
            Host.Click(BVController.UI.transform.Find("LevelCompletePanel/Bg/Button").gameObject);
            Assert.True(main.transform.Find("map").gameObject.activeSelf);
            Host.Click(main.transform.Find("map/Map/Scroll View/Viewport/Content/Level1").gameObject);
            Host.Run(180f, 0.5f);
            Assert.True(GameOver);
        }

        [Fact]
        public void Each_level_entered_from_the_map_has_the_full_time()
        {
            GameObject main = Play("stardetective", 3);
            Transform levels = main.transform.Find("map/Map/Scroll View/Viewport/Content");
            Host.Click(levels.Find("Level0").gameObject);
            // After 100 seconds in Level0 the test goes back to the map and enters the level
            // again.
            Host.Run(100f, 0.5f);
            Host.Click(main.transform.Find("game/Back").gameObject);
            Host.Click(levels.Find("Level0").gameObject);
            Host.Step(0.02f);
            // A level entered again starts from the full 180 seconds rather than the time left
            // before.
            Assert.Equal("180", Shown(BVController.UI.TimeText));
            Assert.False(GameOver);
        }
    }

    /// <summary>From the start: log in, play two games of the stereopsis list with right and wrong moves, go back each time.</summary>
    public class Games003RootAppTests : AppTest
    {
        /// <summary>Behind the paid-days check: the test buys the days.</summary>
        public Games003RootAppTests()
        {
            // Running in the constructor puts the days in place before every test in this class.
            PaidDays();
        }

        [Fact]
        public void Two_games_played_from_the_menu_are_stored_with_their_scores()
        {
            CheckedBefore();
            OpenGameList("立体视");

            Click("辨识视标", 1f);
            var pick = SceneManager.game_curr.GetComponent<LtsBianshishibiao>();
            System.Func<int> target = () => Enumerable.Range(1, 26).Single(l => pick.randomPoint.randomImages[l].activeSelf);
            // Two right picks at 100 each, then a wrong one that leaves the score at 200.
            Host.Click(pick.dPad.transform.GetChild(target() - 1).GetChild(0).gameObject);
            Host.Click(pick.dPad.transform.GetChild(target() - 1).GetChild(0).gameObject);
            Host.Click(pick.dPad.transform.GetChild(Enumerable.Range(0, 26).First(i => i != target() - 1 && pick.list_gos[i].activeSelf)).GetChild(0).gameObject);
            Assert.Equal("200", Games003RootTests.Shown(BVController.UI.ScoreText));
            Click("QuitGame", 1f);

            Click("捡水果", 1f);
            var point = SceneManager.game_curr.GetComponentInChildren<RandomPoint>();
            System.Action<bool> click = right =>
            {
                // This is the same layer choice as in the single-game test, searching layers 2 to
                // 5.
                int layer = Enumerable.Range(2, 4).First(l => (point.GetOffset(l) == -BVController.changeDisPix) == right);
                Host.SetMousePosition(point.randomImages[layer].position + new Vector2(Screen.width / 2, Screen.height / 2));
                Host.PressKey(KeyCode.Mouse0);
            };
            click(true);
            click(true);
            // Two right picks make 200, and the wrong pick takes 100 off, so the game ends on 100.
            click(false);
            Assert.Equal("100", Games003RootTests.Shown(BVController.UI.ScoreText));
            Click("QuitGame", 1f);

            var records = Server.Store.Read(s => s.GameRecords.ToList());
            // The records come back in play order, each with its final score and the patient's id.
            Assert.Equal(new[] { "lts_bianshishibiao:200", "lts_jianshuiguo:100" }, records.Select(r => r.GameName + ":" + r.Score));
            Assert.All(records, r => Assert.Equal(Patient().Id, r.UserId));
        }
    }
}
