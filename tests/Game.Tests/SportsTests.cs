using System.Linq;
using Xunit;

namespace Game.Tests
{
    // The target and sports games, each from the start, won once and lost once.
    public class SportsTests
    {
        // From the hall (closing a new user's first-run tip) to level 1 of a game, showing on the way
        // whether level 2 is unlocked.
        static string Play(string category, string game)
        {
            return "wait-scene Hall 20\nclick DialogView/IKnowBtnIma/IKnowBtn\nclick HallView/Sort/Viewport/Content/" + category +
                "\nclick " + game + "\nfind SCPView/SelectLevelPlane/Plane/Plane1/Level2\nclick SCPView/SelectLevelPlane/Plane/Plane1/Level1\n" +
                "click SCPView/StartGame\nwait-scene Battle_" + game + " 20\n";
        }

        static string Times(int n, string commands) { return string.Concat(Enumerable.Repeat(commands, n)); }

        // The result panel's button to the next level, and the level then played.
        static string Next(string button, string game, string levelText)
        {
            return "click " + button + "\nwait-scene Loading 5\nwait-scene Battle_" + game + " 10\nwait 1\ntexts " + levelText + "\n";
        }

        const string Defeat = "find VictoryDefeated/Defeated\nclick DialogView/DefBtn/DefBtn\nwait-scene Hall 10\n";

        // Level 1 played to a win (the next level unlocked, saved and played), then, with the program
        // started again on the same data, level 2 shown unlocked and level 1 played to a loss and
        // back to the hall.
        static (string won, string lost) WinThenLose(string category, string game, string win, string lose, string key, string nextLevel)
        {
            using (var host = new HostSession())
            {
                string won = host.Run(Play(category, game) + win, "--lang", "en");
                string lost = host.Run(Play(category, game) + lose, "--lang", "en");
                Assert.Contains(nextLevel, won);
                Assert.Equal("i:2", host.PlayerPref(key));
                Assert.Contains("Level2 color 1,1,1 on=True", lost);
                Assert.Contains("> wait-scene Hall 10\nscene Hall", lost);
                return (won, lost);
            }
        }

        [Fact]
        public void ShootPracticeRingsWinAndTheSnowmanAloneLoses()
        {
            var (won, lost) = WinThenLose("Shooting", "ShootPractice",
                "wait 1\naim RightPreab/Innertarget\nbutton trigger\ntexts NowScoreText\n" +
                    Times(56, "wait 1\naim RightPreab/Innertarget\nbutton trigger\n") + "texts GameLevel_Text\n",
                "aim Snowman\nbutton trigger\ntexts NowScoreText\nwait 56\n" + Defeat,
                "SHOOTPRACTICE_LU_LEVEL", "GameLevel_Text: 2");
            Assert.Contains("NowScoreText: 10", won);
            Assert.Contains("NowScoreText: -10", lost);
            Assert.Contains("DialogView/VictoryDefeated/Defeated", lost);
        }

        [Fact]
        public void CatchZoonFromItsHallTileReplaysItselfAndKeepsItsLevel()
        {
            var (won, _) = WinThenLose("Shooting", "CatchZoon",
                Times(56, "wait 1\naim RightPreab/Innertarget\nbutton trigger\n") + "scene\ntexts GameLevel_Text\n",
                "wait 56\nclick TipsPanle/defeated/backBtn\nwait-scene Hall 10\n",
                "CATCHZOON_LU_LEVEL", "GameLevel_Text: 2");
            Assert.Contains("> scene\nscene Battle_CatchZoon", won);
        }

        [Fact]
        public void StickPinFivePinsInTheWasherWinAndAPinOnAPinLoses()
        {
            // Lost: the second press comes while the first pin flies (and is ignored); the third, one
            // turn of the washer later, puts a pin on that pin.
            var (won, lost) = WinThenLose("Sports", "StickPin",
                "wait 0.5\n" + Times(5, "button trigger\nwait 0.6\n") +
                    "wait 1\nfind VictoryDefeated/Victory\n" + Next("DialogView/VicBtn/VicBtn", "StickPin", "GameLevel_Text"),
                "wait 0.5\nbutton trigger\nbutton trigger\nwait 8.85\nbutton trigger\nwait 1\ntexts NowScoreText\n" + Defeat,
                "STICKPIN_LU_LEVEL", "GameLevel_Text: 2");
            Assert.Contains("DialogView/VictoryDefeated/Victory", won);
            Assert.Contains("NowScoreText: 1", lost);
            Assert.Contains("DialogView/VictoryDefeated/Defeated", lost);
            // The exit prompt cancelled while the last pin flies: the win comes as the prompt closes.
            using (var host = new HostSession())
            {
                string late = host.Run(Play("Sports", "StickPin") + "wait 0.5\n" + Times(4, "button trigger\nwait 0.6\n") +
                    "button trigger\nclick StickPinView/BackHall_Button\nclick StickPinView/DialogView/CancelBtnIma/CancelBtn\nwait 1\n" +
                    "find VictoryDefeated/Victory\n" + Next("DialogView/VicBtn/VicBtn", "StickPin", "GameLevel_Text"), "--lang", "en");
                Assert.Contains("DialogView/VictoryDefeated/Victory", late);
                Assert.Contains("GameLevel_Text: 2", late);
            }
        }

        [Fact]
        public void RingTossRingsAtTheRowsPowerWinAndTenMissesLose()
        {
            // Looking level toward each figure of the first row (caught at a power of about 5.6 to
            // 7.8): the meter at 9.5 flies over the first, at 4.4 falls short, and at 6.9 (one swing
            // of the meter apart) rings the three.
            var (won, lost) = WinThenLose("Sports", "RingToss",
                "wait 1\naim Role/1/1 0 1.5 0\nwait 0.2\nbutton trigger\nwait 1.6\ntexts NowScoreText\n" +
                    "wait 0.2\nbutton trigger\nwait 1.6\ntexts NowScoreText\nwait 0.6\nbutton trigger\nwait 1.6\ntexts NowScoreText\n" +
                    "aim Role/2/2 0 1.5 0\nwait 1.4\nbutton trigger\nwait 1.6\ntexts NowScoreText\naim Role/3/3 0 1.5 0\nwait 1.4\nbutton trigger\nwait 1\n" +
                    "texts RingNum\nfind VictoryDefeated/Victory\n" + Next("DialogView/VicBtn/VicBtn", "RingToss", "GameLevel_Text"),
                Times(10, "button trigger\nwait 1.6\n") + "wait 3\n" + Defeat,
                "RINGTOSS_LU_LEVEL", "GameLevel_Text: 2");
            Assert.Equal("0 0 10 20", string.Join(" ", won.Split('\n').Where(l => l.Contains("NowScoreText: ")).Select(l => l.Substring(l.LastIndexOf(' ') + 1))));
            Assert.Contains("RingNum: 5", won);
            Assert.Contains("DialogView/VictoryDefeated/Victory", won);
            Assert.Contains("DialogView/VictoryDefeated/Defeated", lost);
        }

        [Fact]
        public void GolfPlayTheBallInTheCupWinsAndFiveBallsAstrayLose()
        {
            var (won, lost) = WinThenLose("Sports", "GolfPlay",
                "wait 1\nbutton trigger\nwait 1.5\ntexts FlyMsg\nwait 2.5\naim Cavity\nbutton trigger\nwait 2\n" +
                    "find VictoryDefeated/Victory\n" + Next("DialogView/VicBtn/VicBtn", "GolfPlay", "GameLevel_Text"),
                Times(5, "button trigger\nwait 4\n") + "texts WeaponNum\n" + Defeat,
                "GOLFPLAY_LU_LEVEL", "GameLevel_Text: 2");
            Assert.Contains("MsgContent: The ball flew away!", won);
            Assert.Contains("DialogView/VictoryDefeated/Victory", won);
            Assert.Contains("WeaponNum: 0", lost);
            Assert.Contains("DialogView/VictoryDefeated/Defeated", lost);
        }

        [Fact]
        public void PlayDartTheGoalHitExactlyWinsAndDartsRunningOutLose()
        {
            var (won, lost) = WinThenLose("Sports", "PlayDart",
                "wait 1\naim DartTarget/5\nbutton trigger\nwait 1\naim DartTarget/10\nbutton trigger\nwait 1\n" +
                    "texts FlyMsg\naim DartTarget/5\n" + Times(3, "button trigger\nwait 1\n") + "find VictoryDefeated/Victory\n" +
                    Next("DialogView/VicBtn/VicBtn", "PlayDart", "GoalScoreText"),
                "wait 1\n" + Times(10, "button trigger\nwait 2.5\n") + Defeat,
                "PLAYDART_LU_LEVEL", "GoalScoreText: 30");
            Assert.Contains("MsgContent: Over the target score!", won);
            Assert.Contains("DialogView/VictoryDefeated/Victory", won);
            Assert.Contains("DialogView/VictoryDefeated/Defeated", lost);
        }

        [Fact]
        public void DoubleGoldShotGoldsBeatTheGoalBeforeTimeIsUpAndUnshotOnesDoNot()
        {
            var (won, lost) = WinThenLose("Shooting", "DoubleGold",
                "aim GoldPoint\n" + Times(75, "button trigger\nwait 0.4\n") +
                    "wait 3\ntexts Dialog/ContentTxt\n" + Next("DefeatOrVictory/backBtn/Button", "DoubleGold", "Level/Content"),
                "wait 39\ntexts Dialog/ContentTxt\nclick DefeatOrVictory/backBtn/Button\nwait-scene Hall 10\n",
                "DOUBLEGOLD_LU_LEVEL", "Level/Content: 2");
            Assert.Contains("ContentTxt: Level cleared!", won);
            Assert.Contains("ContentTxt: You failed. Try again!", lost);
        }
    }
}
