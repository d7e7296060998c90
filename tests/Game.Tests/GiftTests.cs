using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    public class GiftTests
    {
        const string ToHall = "wait-scene Hall 20\nclick DialogView/IKnowBtnIma/IKnowBtn\n";

        // ColorMatching from its hall tile: the guide's two pages, a walk to the first board, which
        // is chosen and started; a try at the second board first is refused.
        const string ToColorTest = ToHall +
            "click HallView/AllPanel/Hot/ScrollView/Viewport/Content/ColorMatching\n" +
            "wait-scene Battle_ColorMatching 20\n" +
            "wait 1\nbutton trigger\nwait 1\nbutton trigger\nwait 1\n" +
            "aim Board_0/Screen\nwait 1\naim Board_0/Screen\npress w\nwait 5\nrelease w\n" +
            "aim Board_1/Screen\nwait 1\naim Board_1/Screen\nbutton trigger\nwait 0.5\ntexts FlyMsg\n" +
            "aim Board_0/Screen\nwait 1\naim Board_0/Screen\nbutton trigger\nwait 1\n";

        const string Targets = "find 3DCanvas/CenterBoard/InnerBoard\n";

        // Each round the first segment shows the colour to match; the wheel turns its colour round
        // the circle (host/GiftScenes.cs), so the player aims at the point of the wheel at that angle.
        static string AimAtTarget(string line)
        {
            Match m = Regex.Match(line, @"InnerBoard color ([\d.]+),([\d.]+),([\d.]+)");
            if (!m.Success) return null;
            Func<int, double> c = i => double.Parse(m.Groups[i].Value, CultureInfo.InvariantCulture);
            double a = Math.Atan2(Math.Sqrt(3) * (c(2) - c(3)), 2 * c(1) - c(2) - c(3));
            return string.Format(CultureInfo.InvariantCulture, "aim ColorCircle {0:0.###} {1:0.###} 0\nwait 0.5\nbutton trigger\nwait 0.5\n",
                0.75 * Math.Cos(a), 0.75 * Math.Sin(a)) + Targets;
        }

        [Fact]
        public void ColorMatchingTheWheelsColoursPassesTheBoardAndOpensTheNext()
        {
            using (var host = new HostSession())
            {
                string output = host.Play(send =>
                {
                    string seen = send(ToColorTest + "button trigger\nwait 0.5\n" + Targets);
                    for (string aim; (aim = AimAtTarget(seen)) != null; ) seen = send(aim);
                    send("texts Dialog/VictoryOrDefeat\nbutton trigger\nwait 1.5\n" +
                        "aim Board_1/Screen\nwait 1\naim Board_1/Screen\nbutton trigger\nwait 1\nfind Board_1/Box002/Start");
                }, "--lang", "en");

                Assert.Contains("FlyMsg/MsgContent: Pass the previous test first", output);
                Assert.Equal(3, Regex.Matches(output, "> aim ColorCircle").Count);
                float score = float.Parse(Regex.Match(output, @"VictoryOrDefeat/Score: ([\d.]+)").Groups[1].Value, CultureInfo.InvariantCulture);
                Assert.InRange(score, 50f, 100f);
                Assert.Contains("cutoffScore: 50", output);
                Assert.Contains("found Board_1/Box002/Start", output);
            }
        }

        [Fact]
        public void ColorMatchingSamplingNothingFailsTheBoardAndKeepsTheNextShut()
        {
            using (var host = new HostSession())
            {
                string output = host.Run(ToColorTest +
                    "aim Board_0/Screen 0 1.5 0\nbutton trigger\nwait 0.5\nbutton trigger\nwait 0.5\nbutton trigger\nwait 0.5\nbutton trigger\nwait 1\n" +
                    "texts Dialog/VictoryOrDefeat\nbutton trigger\nwait 1.5\n" +
                    "aim Board_1/Screen\nwait 1\naim Board_1/Screen\nbutton trigger\nwait 1\nfind Board_1/Box002/Start\n" +
                    "click Battle_ColorMatchingView/Back\nwait 1\nclick Dialog/Return/ConfirmBtnIma\nwait-scene Hall\n", "--lang", "en");

                Assert.Contains("VictoryOrDefeat/Score: 0.0", output);
                Assert.Contains("? no active object Board_1/Box002/Start", output);
                Assert.Contains("> wait-scene Hall\nscene Hall", output);
            }
        }

        // Level 1: gifts thrown at the path's middle as passers walk by, some meeting no one; a robber
        // robs the first gifted passer and the robbery takes its heart back off the bar (0.67 back to
        // 0.33); the hearts of later passers still win. Level 2 is then left to run out of time.
        [Fact]
        public void ChristmasGiftARobberyTakesAHeartBackGiftedPassersWinTheLevelAndTimeUpLosesTheNext()
        {
            using (var host = new HostSession())
            {
                string output = host.Run(ToHall +
                    "click HallView/Sort/Viewport/Content/Shooting\n" +
                    "click HallView/AllPanel/Shooting/Normal/Viewport/Content/ChristmasGift\n" +
                    "click SCPView/StartGame\n" +
                    "wait-scene Battle_ChristmasGift 20\nwait 2\nbutton trigger\n" +
                    "aim Paths/Path0/Spline0\nwait 7.7\nbutton trigger\nwait 0.8\nbutton trigger\n" +
                    string.Concat(System.Linq.Enumerable.Repeat("wait 0.9\nfind Heart/heart/Image\nbutton trigger\n", 7)) + "wait 1\n" +
                    "texts Battle_ChristmasGiftView/DialogView\nclick DialogView/BackOrConfirmBtn\n" +
                    "wait-scene Battle_ChristmasGift 20\nwait 92\ntexts Battle_ChristmasGiftView\nbutton trigger\nwait-scene Hall\n", "--lang", "en");

                Assert.StartsWith("0.33 0.67 0.33 ", string.Join(" ", System.Linq.Enumerable.Select(
                    Regex.Matches(output, @"Heart/heart/Image color 1,1,1 fill ([\d.]+)"), m => m.Groups[1].Value)) + " ");
                Assert.Contains("DialogView/ContentTxt: Level cleared!", output);
                Assert.Contains("Level/TextNum: 2", output);
                Assert.Contains("DialogView/ContentTxt: You failed. Try again!", output);
                Assert.Contains("> wait-scene Hall\nscene Hall", output);
                Assert.Equal("i:2", host.PlayerPref("CHRISTMASGIFT_LU_LEVEL"));

                output = host.Run("wait-scene Hall 20\nclick HallView/Sort/Viewport/Content/Shooting\n" +
                    "click HallView/AllPanel/Shooting/Normal/Viewport/Content/ChristmasGift\n" +
                    "find Plane0/Level2\nfind Plane0/Level3/Lock\n");
                Assert.Contains("Plane0/Level2 color 1,1,1 on=True", output);
                Assert.Contains("found GameMgr/2DRoot/UICameraUI/UIRoot/SCPView/SelectLevelPlane/Plane/Plane0/Level3/Lock", output);
            }
        }

        // The first game always loses (its score becomes the best); a second that shoots at the marks
        // passing the aim beats it (the hall keeps the Shooting panel open); after a restart the best
        // is still shown.
        [Fact]
        public void InfernalAffairsBeatingTheSavedBestWinsAndTheBestSurvivesARestart()
        {
            const string Shooting = "click HallView/Sort/Viewport/Content/Shooting\n";
            const string Start = "click HallView/AllPanel/Shooting/Normal/Viewport/Content/InfernalAffairs\n" +
                "wait-scene Battle_InfernalAffairs 20\nwait 1\nbutton trigger\n";
            const string ToEnd = "wait 62\ntexts Battle_InfernalAffairsView/DialogView/Score\nbutton trigger\nwait-scene Hall\n";
            using (var host = new HostSession())
            {
                string output = host.Run(ToHall + Shooting + Start + ToEnd + "wait 1\n" + Start +
                    string.Concat(System.Linq.Enumerable.Repeat("wait 0.3\nbutton trigger\n", 60)) + ToEnd, "--lang", "en");
                string best = host.PlayerPref("INFERNALAFFAIRS_HIGHTSCORE").Substring(2);

                Assert.Contains("HighestScoreText/ScoreText: 0\n", output);
                Assert.Contains("CurentScoreText/ScoreText: " + best + "\n", output);
                Assert.Contains("HighestScoreText/ScoreText: " + best + "\n", output);
                Assert.True(int.Parse(best) > 0);

                output = host.Run("wait-scene Hall 20\n" + Shooting + Start + ToEnd, "--lang", "en");
                Assert.Contains("CurentScoreText/ScoreText: 0\n", output);
                Assert.Contains("HighestScoreText/ScoreText: " + best + "\n", output);
            }
        }
    }
}
