/*
 * Plays shooting, puzzle and sports games through HostSession, each to a win and then to a loss,
 * asserting on result sprites, printed texts and saved PlayerPrefs values. Games with fixed
 * targets use one Run script. Games that are played turn by turn use PlayUntilResult, which calls
 * Play once per shot: the look commands print the ObjectPool tree or a slider, and the result
 * image. For the target games, Shown picks a name from that tree and ShootAt turns it into the
 * next shot or a short wait. The loop ends once a result sprite is printed.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    public class ShootingTests
    {
        /// <summary>
        /// Two paths are joined by a click command, so Start's own click opens the category and
        /// then the tile: Shooting + "MoleAttack" gives click
        /// HallView/Sort/Viewport/Content/Shooting and then click
        /// Shooting/Normal/Viewport/Content/MoleAttack. Sports works the same way.
        /// </summary>
        const string Shooting = "HallView/Sort/Viewport/Content/Shooting\nclick Shooting/Normal/Viewport/Content/";
        const string Sports = "HallView/Sort/Viewport/Content/Sports\nclick Sports/Normal/Viewport/Content/";

        // From the start (a new player closes the hall's tip) through the game's tile and level
        // select to its battle scene.
        static string Start(string tile, string scene)
        {
            return "wait-scene Hall 20\nclick DialogView/IKnowBtnIma/IKnowBtn\nclick " + tile + "\nclick SCPView/StartGame\nwait-scene " + scene + " 20\n";
        }

        // The program started again with the same persistent folder shows level 2 unlocked, level
        // 3 locked.
        static void AssertLevelTwoOpenAfterRestart(HostSession host, string tile)
        {
            // A second process on the same Persistent folder, so level 2 can only be unlocked by
            // what the first run saved, while Level3's lock must still be found.
            string output = host.Run("wait-scene Hall 20\nclick " + tile + "\nfind Plane0/Level2/Lock\nfind Plane0/Level3/Lock\n", "--lang", "en");
            Assert.Contains("? no active object Plane0/Level2/Lock", output);
            Assert.Contains("found GameMgr/2DRoot/UICameraUI/UIRoot/SCPView/SelectLevelPlane/Plane/Plane0/Level3/Lock", output);
        }

        // Plays turn by turn: after the commands typed so far have run, look is typed and aim reads
        // what it printed and answers with the next shot (or a wait), until a sprite shows on the
        // result image found by look; then after is typed and the program ends.
        static string PlayUntilResult(HostSession host, string first, string look, Func<string, string> aim, string after)
        {
            return host.Play(send =>
            {
                string turn = send(first + look);
                // The loop stops when a find line reports a sprite; while the result image is not
                // active, find prints the no active object line instead, and the regex does not
                // match.
                for (int turns = 0; !Regex.IsMatch(turn, @"found \S+ color \S+ sprite"); turns++)
                {
                    // Gives up after 1501 shots without typing after; the Play lambda returns,
                    // input is closed, and the assertions on the missing result fail.
                    if (turns > 1500) return;
                    turn = send(aim(turn) + look);
                }
                send(after);
            }, "--lang", "en");
        }

        // The first shown object under ObjectPool whose name matches, as a path with its index
        // among the shown ones of that name.
        static string Shown(string turn, string names)
        {
            // Keeps the listing lines that are indented by two spaces and not marked (inactive),
            // and takes the first word of each as the object's name.
            var lines = turn.Split('\n').Where(l => l.StartsWith("  ") && !l.Contains("(inactive)")).Select(l => l.Trim().Split(' ')[0]).ToList();
            // names is a regex alternation anchored at the start; Mole0[1-57-8] matches Mole01 to
            // Mole05, Mole07 and Mole08, but not Mole06.
            int i = lines.FindIndex(n => Regex.IsMatch(n, "^(" + names + ")"));
            // The index is 1-based and counts only shown objects of the same name: for
            // Pear(Clone), Apple(Clone), Apple(Clone) with names Apple, i is 1 and the result is
            // ObjectPool/Apple(Clone)[1]; when nothing matches, the result is null.
            return i < 0 ? null : "ObjectPool/" + lines[i] + "[" + lines.Take(i + 1).Count(n => n == lines[i]) + "]";
        }

        static string ShootAt(string target, float wait)
        {
            // A null target means nothing suitable is shown, so the turn only waits 0.3 and looks
            // again; the wait is formatted with the invariant culture, so 1.2f prints as 1.2 on
            // any machine locale.
            return target == null ? "wait 0.3\n" : "aim " + target + "\nbutton trigger\nwait " + wait.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\n";
        }

        [Fact]
        public void ShootBalloonWinsOnFiveBalloonsOfTheShownColourAndLosesWhenTimeIsUp()
        {
            using (var host = new HostSession())
            {
                // Shooting only the balloon of the colour shown keeps it first among the balloons;
                // a shot's damage equals a balloon's hp, so one shot pops it.
                string round = "aim ObjPool/qiqiu(Clone)\nbutton trigger\nwait 2\n";
                // Five balloon rounds win; the back button then restarts the battle at level 2,
                // where wait 53 with no shots loses with no star lit, and the back button then
                // leads to the hall.
                string output = host.Run(Start("Hot/Two/ShootBalloon", "Battle_ShootBalloon") + "wait 2.5\n" +
                    string.Concat(Enumerable.Repeat(round, 5)) +
                    "wait 1\nfind DefeatOrVictory/TitleTextImg\nclick DefeatOrVictory/backBtn/Button\nwait-scene Battle_ShootBalloon 5\n" +
                    "texts Battle_ShootBalloonView/Level/Content\nwait 53\nfind DefeatOrVictory/TitleTextImg\nfind stars/Star0/Lit\n" +
                    "click DefeatOrVictory/backBtn/Button\nwait-scene Hall 5\n", "--lang", "en");

                Assert.Contains("TitleTextImg color 1,1,1 sprite shengliY", output);
                Assert.Contains("Level/Content: 2", output);
                Assert.Contains("TitleTextImg color 1,1,1 sprite shibaiY", output);
                Assert.Contains("? no active object stars/Star0/Lit", output);
                Assert.Contains("> wait-scene Hall 5\nscene Hall", output);
                Assert.Equal("i:2", host.PlayerPref("SHOOT_BALLOON_LU_LEVEL"));
                AssertLevelTwoOpenAfterRestart(host, "Hot/Two/ShootBalloon");
            }
        }

        [Fact]
        public void TurnBlockSolvedKeepsItsFewestHitsAndOpensTheNextPainting()
        {
            using (var host = new HostSession())
            {
                string hit = "button trigger\nwait 1\n";
                // Hitting painting 2 first prints the FlyMsg refusal; painting 1 then takes three
                // hits, two at 1/1 and one at 5/5, which is the count later shown in
                // nowkillEnemyNumValue; VicBtn then reloads the battle at level 2.
                string output = host.Run(Start("HallView/Sort/Viewport/Content/Puzzle\nclick Puzzle/Normal/Viewport/Content/TurnBlock", "Battle_TurnBlock") +
                    "wait 13\naim bihua2/tu2/6/6\n" + hit + "texts FlyMsg\n" +
                    "aim bihua1/tu1/1/1\n" + hit + hit + "aim bihua1/tu1/5/5\n" + hit + "wait 3\n" +
                    "find VictoryDefeated/Victory/VicImg\ntexts DialogView/nowkillEnemyNumValue\n" +
                    "click DialogView/VicBtn/VicBtn\nwait-scene Battle_TurnBlock 5\nwait 1\ntexts GameLevel_Image/GameLevel_Text\n", "--lang", "en");

                Assert.Contains("MsgContent: Finish the previous painting first", output);
                Assert.Contains("VicImg color 1,1,1 sprite kowin", output);
                Assert.Contains("nowkillEnemyNumValue: 3", output);
                Assert.Contains("GameLevel_Text: 2", output);
                Assert.Equal("i:2", host.PlayerPref("TURNBLOCK_LU_LEVEL"));
                Assert.Equal("i:3", host.PlayerPref("TURNBLOCKONE"));
            }
        }

        [Fact]
        public void MoleAttackWinsOnFiveGoodMolesAndLosesWhenTimeIsUp()
        {
            using (var host = new HostSession())
            {
                // Only names matching Mole01 to Mole05, Mole07 and Mole08 are shot, 1.2 apart;
                // after the win, the back button restarts the battle, and wait 62 with no shots
                // brings the loss.
                string output = PlayUntilResult(host, Start(Shooting + "MoleAttack", "Battle_MoleAttack") + "wait 2.5\n",
                    "tree ObjectPool 1\nfind DefeatOrVictory/TitleTextImg\n",
                    turn => ShootAt(Shown(turn, @"Mole0[1-57-8]"), 1.2f),
                    "find DefeatOrVictory/TitleTextImg\nclick DefeatOrVictory/backBtn/Button\nwait-scene Battle_MoleAttack 5\nwait 62\n" +
                    "find DefeatOrVictory/TitleTextImg\nclick DefeatOrVictory/backBtn/Button\nwait-scene Hall 5\n");

                Assert.Contains("TitleTextImg color 1,1,1 sprite shengliY", output);
                Assert.Contains("TitleTextImg color 1,1,1 sprite shibaiY", output);
                Assert.Contains("> wait-scene Hall 5\nscene Hall", output);
                Assert.Equal("i:2", host.PlayerPref("MOLEATTACK_LU_LEVEL"));
            }
        }

        // FruitShoot and ShootMushroom: after its rounds a level is won at the goal score, then the
        // next level, not played, is lost; the won level stays open after a restart.
        [Theory]
        [InlineData("Hot/ScrollView/Viewport/Content/FruitShoot", "FruitShoot", "FRUITSHOOT_LU_LEVEL")]
        [InlineData(Shooting + "ShootMushroom", "ShootMushroom", "SHOOTMUSHROOM_LU_LEVEL")]
        public void ThrownTargetsGameWinsAtTheGoalScoreAndLosesBelowIt(string tile, string game, string key)
        {
            using (var host = new HostSession())
            {
                // Fruit names are shot 0.1 apart, so a new shot follows nearly every look; after
                // the win, the button starts the next level, where wait 50 without shots ends in
                // the loss.
                string output = PlayUntilResult(host, Start(tile, "Battle_" + game) + "wait 3\n",
                    "tree ObjectPool 1\nfind VictoryOrDefeate/TitleImg\n",
                    turn => ShootAt(Shown(turn, "Apple|Pear|Pineapple|Banana|Watermelon"), 0.1f),
                    "find VictoryOrDefeate/TitleImg\nclick VictoryOrDefeate/BackOrNextBtn/Btn\nwait-scene Battle_" + game + " 5\nwait 50\n" +
                    "find VictoryOrDefeate/TitleImg\nclick VictoryOrDefeate/BackOrNextBtn/Btn\nwait-scene Hall 5\n");

                Assert.Contains("TitleImg color 1,1,1 sprite shengliY", output);
                Assert.Contains("TitleImg color 1,1,1 sprite shibaiY", output);
                Assert.Contains("> wait-scene Hall 5\nscene Hall", output);
                Assert.Equal("i:2", host.PlayerPref(key));
                AssertLevelTwoOpenAfterRestart(host, tile);
            }
        }

        // The exit prompt cancelled and asked for again while it closes stays open, and leaves.
        [Fact]
        public void ShootMushroomExitPromptAskedAgainWhileClosingStaysOpen()
        {
            using (var host = new HostSession())
            {
                // Back is clicked again right after Cancel, with no wait between them, so the
                // second prompt is asked for while the first one closes; Confirm after wait 1 must
                // still lead to the hall.
                string output = host.Run(Start(Shooting + "ShootMushroom", "Battle_ShootMushroom") + "wait 3\n" +
                    "click Battle_ShootMushroomView/Back\nclick Battle_ShootMushroomView/Dialog/CancelBtnIma/CancelBtn\n" +
                    "click Battle_ShootMushroomView/Back\nwait 1\nclick Battle_ShootMushroomView/Dialog/ConfirmBtnIma/ConfirmBtn\nwait-scene Hall 10\n", "--lang", "en");

                Assert.Contains("> wait-scene Hall 10\nscene Hall", output);
            }
        }

        [Fact]
        public void PlayBottleWinsWhenItsBottlesAreDownAndLosesWhenTheBallsAreOut()
        {
            using (var host = new HostSession())
            {
                string Throw(string at) { return "aim " + at + "\nbutton trigger\nwait 1\n"; }
                // Level 1 is won by knocking down the three bottles of the first BottleBirthPre1
                // clone; after VicBtn reloads the battle, ten throws at the floor use up the balls
                // and bring the defeat panel.
                string output = host.Run(Start(Sports + "PlayBottle", "Battle_PlayBottle") + "wait 3.2\n" +
                    Throw("BottleBirthPre1(Clone)/Bottle1") + Throw("BottleBirthPre1(Clone)/Bottle2") + Throw("BottleBirthPre1(Clone)/Bottle3") +
                    "wait 1\nfind VictoryDefeated/Victory/VicImg\nclick DialogView/VicBtn/VicBtn\nwait-scene Battle_PlayBottle 5\nwait 3.2\n" +
                    string.Concat(Enumerable.Repeat(Throw("youleyuan/Floor"), 10)) +
                    "wait 2\nfind VictoryDefeated/Defeated/DefeatedImg\nclick DialogView/DefBtn/DefBtn\nwait-scene Hall 5\n", "--lang", "en");

                Assert.Contains("VicImg color 1,1,1 sprite kowin", output);
                Assert.Contains("DefeatedImg color 1,1,1 sprite kofail", output);
                Assert.Contains("> wait-scene Hall 5\nscene Hall", output);
                Assert.Equal("i:2", host.PlayerPref("PLAY_BOTTLE_LU_LEVEL"));
            }
        }

        [Fact]
        public void BasketballWinsOnThreeBasketsAtTheRightPowerAndLosesWhenTheBallsAreOut()
        {
            using (var host = new HostSession())
            {
                // Thrown down at its own place, a ball misses.
                string shots = string.Concat(Enumerable.Repeat("aim Parent/BasketBirthPlace\nbutton trigger\nwait 1\n", 10));
                // Aims at Hoop01 once, then each turn reads the first value N from the
                // BottleSlider line: between 375 and 405 inclusive it fires and waits 2.5,
                // otherwise it advances one frame. For example, 390.5 fires and 410 does not. The
                // loop ends when VicImg shows a sprite.
                string output = PlayUntilResult(host, Start(Sports + "Basketball", "Battle_Basketball") + "aim Hoop01\n",
                    "find BottleSlider\nfind VictoryDefeated/Victory/VicImg\n",
                    turn => float.Parse(Regex.Match(turn, @"value ([\d.]+)").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture) is float v && v >= 375f && v <= 405f
                        ? "button trigger\nwait 2.5\n" : "frames 1\n",
                    "click DialogView/VicBtn/VicBtn\nwait-scene Battle_Basketball 5\n" + shots +
                    "wait 2\nfind VictoryDefeated/Defeated/DefeatedImg\nclick DialogView/DefBtn/DefBtn\nwait-scene Hall 5\n");

                Assert.Contains("VicImg color 1,1,1 sprite kowin", output);
                Assert.Contains("DefeatedImg color 1,1,1 sprite kofail", output);
                Assert.Contains("> wait-scene Hall 5\nscene Hall", output);
                Assert.Equal("i:2", host.PlayerPref("BASKETBALL_LU_LEVEL"));
            }
        }
    }
}
