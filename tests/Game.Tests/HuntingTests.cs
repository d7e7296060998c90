/*
 * Plays each hunting game through HostSession.Run as one command script built from string helpers:
 * Start reaches the battle from startup through the Adventure category and the tile, Again starts
 * the level once more after a loss, and Aim, Shoot and Times compose aiming and firing. All but
 * the last Fact lose first, waiting on the failed text, then win; AssertLostWonAndKept reads the
 * saved level and runs the program again on the same persistent folder. The last Fact uses Play,
 * so each shot's printed texts decide whether to shoot again.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
    // Each game from its hall tile: first lost and back to the hall, then started again from the
    // level select and won; the won level is saved and still unlocked after a restart. (Shots
    // left over after a win go on into the next level.)
    public class HuntingTests
    {
        static string Start(string tile, string scene)
        {
            return "wait-scene Hall 20\nclick DialogView/IKnowBtnIma/IKnowBtn\nclick HallView/Sort/Viewport/Content/Adventure\n" +
                "click " + tile + "\nclick SCPView/StartGame\nwait-scene " + scene + " 20\n";
        }

        /// <summary>
        /// Used after a loss: it clicks neither the tip, the category nor the tile, expecting the
        /// level select to be open already, and its find prints the found SCPView line that
        /// AssertLostWonAndKept asserts on.
        /// </summary>
        static string Again(string scene) { return "wait-scene Hall 20\nfind SCPView\nclick SCPView/StartGame\nwait-scene " + scene + " 20\n"; }

        static string Times(int n, string block) { return string.Concat(Enumerable.Repeat(block, n)); }

        // Aims twice (the view settles after the first turn), then presses the trigger n times.
        static string Shoot(string target, int n, string gap)
        {
            // Shoot("Head", 2, "0.3") types aim Head, wait 1, aim Head, wait 0.3, then button
            // trigger and wait 0.3 twice.
            return Aim(target) + Times(n, "button trigger\nwait " + gap + "\n");
        }

        static string Aim(string target) { return "aim " + target + "\nwait 1\naim " + target + "\nwait 0.3\n"; }

        static void AssertLostWonAndKept(HostSession host, string output, string lost, string key, string tile)
        {
            Assert.Contains(lost, output);
            Assert.Contains("found GameMgr/2DRoot/UICameraUI/UIRoot/SCPView", output);
            string level = host.PlayerPref(key);
            // PlayerPref gives the text after the key and its tab, or null when the file or key is
            // absent; Substring(2) skips the first two characters, so a stored i:2 parses as 2 and
            // passes, while null fails with the key and value in the message.
            Assert.True(level != null && int.Parse(level.Substring(2)) >= 2, key + " = " + level);
            // A second process on the same Persistent folder, so level 2 can only be unlocked by
            // what the first run saved; find then prints no active object when its lock is hidden.
            string again = host.Run("wait-scene Hall 20\nclick HallView/Sort/Viewport/Content/Adventure\nclick " + tile + "\nwait 1\nfind Plane0/Level2/Lock\n");
            Assert.Contains("? no active object Plane0/Level2/Lock", again);
        }

        [Fact]
        public void IslandHuntingIsLostWhenTheTimeRunsOutAndWonByKillingEveryMonster()
        {
            using (var host = new HostSession())
            {
                // The trigger press after the loss is followed by Again, which waits for the hall;
                // the win is sixteen shots at Body 1.2 apart, and it is checked only through the
                // saved level.
                string output = host.Run(Start("IslandHunting", "Battle_IslandHunting") +
                    "wait-text failed 200\nwait 1\nbutton trigger\n" + Again("Battle_IslandHunting") +
                    "wait 12\n" + Times(16, "aim Body\nbutton trigger 0.5\nwait 1.2\n"), "--lang", "en");
                AssertLostWonAndKept(host, output, "shown: failed", "ISLANDHUNTING_LU_LEVEL", "IslandHunting");
            }
        }

        [Fact]
        public void CityHunterIsLostWhenShotDownAndWonThroughTheGatewayOnceTheEnemiesAreDead()
        {
            using (var host = new HostSession())
            {
                // After eight shots at Enemy01, w is held for 4 while aiming at Gateway01, and the
                // find of the victory panel prints the path asserted below.
                string output = host.Run(Start("CityHunter", "Battle_CityHunter") +
                    "wait-text failed 90\nwait 1\nbutton trigger\n" + Again("Battle_CityHunter") +
                    "wait 10\n" + Times(8, "aim Enemy01\nbutton trigger 0.2\nwait 1\n") +
                    Aim("Gateway01") + "press w\nwait 4\nrelease w\nfind TipsPanle/victory\n", "--lang", "en");
                Assert.Contains("found GameMgr/2DRoot/OverlayUI/UIRoot/Battle_CityHunterView/TipsPanle/victory", output);
                AssertLostWonAndKept(host, output, "shown: failed", "CITYHUNTER_LU_LEVEL", "CityHunter");
            }
        }

        [Fact]
        public void ColosseumKingIsLostToTheWarriorsAndLeftByTheResultButtonThenWonByShootingThem()
        {
            using (var host = new HostSession())
            {
                // This loss is left by the result panel's back button instead of a trigger press.
                string output = host.Run(Start("ColosseumKing", "Battle_ColosseumKing") +
                    "wait-text failed 300\nclick DefeatOrVictory/backBtn/Button\n" + Again("Battle_ColosseumKing") +
                    "wait 2\n" + Times(2, Shoot("WK_light_infantry", 4, "0.8") + "wait 2.5\n") + "wait-text cleared 5\n", "--lang", "en");
                Assert.Contains("shown: cleared", output);
                AssertLostWonAndKept(host, output, "shown: failed", "COLOSSEUMKING_LU_LEVEL", "ColosseumKing");
            }
        }

        [Fact]
        public void KillOrcsIsLostAmongTheOrcsAndWonByKillingTheElitesThenTheBoss()
        {
            using (var host = new HostSession())
            {
                // Walking toward an Undead_Warrior with w for 1.5 brings the loss; the win then
                // shoots the warriors, the necros and the archer, and last shoots mon_orgeHitter
                // twelve times.
                string output = host.Run(Start("KillOrcs", "Battle_KillOrcs") +
                    "wait 2\n" + Aim("Undead_Warrior") + "press w\nwait 1.5\nrelease w\n" +
                    "wait-text failed 120\nwait 1\nbutton trigger\n" + Again("Battle_KillOrcs") + "wait 2\n" +
                    Times(2, Shoot("Undead_Warrior", 5, "0.8") + "wait 1.5\n") + Times(2, Shoot("Undead_Necro", 4, "0.8") + "wait 1.5\n") +
                    Shoot("Undead_Archer", 3, "0.8") + "wait 1.5\n" + Shoot("mon_orgeHitter", 12, "0.8") + "wait-text cleared 5\n", "--lang", "en");
                Assert.Contains("shown: cleared", output);
                AssertLostWonAndKept(host, output, "shown: failed", "KILLORCS_LU_LEVEL", "KillOrcs");
            }
        }

        [Fact]
        public void PrisonBreakIsLostUnderFireAndWonThroughTheDoorTheBossesKeyOpens()
        {
            using (var host = new HostSession())
            {
                string output = host.Run(Start("PrisonBreak", "Battle_PrisonBreak") +
                    "wait-text failed 60\nwait 1\nbutton trigger\n" + Again("Battle_PrisonBreak") +
                    "wait 1\npress w\nwait 2\nrelease w\nkey n\nwait 1\n" + Shoot("Head", 12, "0.3") + "wait 1.5\n" +
                    Times(2, Shoot("Head", 6, "0.3") + "wait 1.5\n") +
                    Aim("men") + "press w\nwait 12\nrelease w\nwait-text cleared 3\n", "--lang", "en");
                Assert.Contains("shown: cleared", output);
                AssertLostWonAndKept(host, output, "shown: failed", "PRISONBREAK_LU_LEVEL", "PrisonBreak");
            }
        }

        [Fact]
        public void BearRunIsLostWhenTheChaseTimeEndsAndWonByHittingThePicturedWordFiveTimes()
        {
            using (var host = new HostSession())
            {
                // Each round aims at Orc[1] to Orc[4] in turn, twice and 0.2 apart before firing;
                // Times(6, round) makes 24 shots.
                string round = string.Concat(Enumerable.Range(1, 4).Select(k => "aim Orc[" + k + "]\nwait 0.2\naim Orc[" + k + "]\nbutton trigger\nwait 0.9\n"));
                string output = host.Run(Start("BearRun", "Battle_BearRun") +
                    "wait 1\nbutton trigger\nwait-text failed 70\nwait 1\nbutton trigger\n" + Again("Battle_BearRun") +
                    "wait 1\nbutton trigger\nwait 27\n" + Times(6, round), "--lang", "en");
                AssertLostWonAndKept(host, output, "shown: failed", "BEARRUN_LU_LEVEL", "BearRun");
            }
        }

        // A won round stays won while its result outlasts the chase time, and goes on to level 2.
        [Fact]
        public void BearRunWonStaysWonWhenTheChaseTimeEndsOnTheResult()
        {
            using (var host = new HostSession())
            {
                // Play adds a time command to each send and returns only what that send printed.
                string output = host.Play(send =>
                {
                    send(Start("BearRun", "Battle_BearRun") + "wait 1\nbutton trigger\nwait 27\n");
                    // k % 4 + 1 cycles through Orc[2], Orc[3], Orc[4] and Orc[1]; the loop body is
                    // empty because the send in the condition does the shooting, and the loop
                    // stops after 24 shots or once the view's texts show Level cleared!.
                    for (int k = 1; k <= 24 && !send("aim Orc[" + (k % 4 + 1) + "]\nwait 0.2\naim Orc[" + (k % 4 + 1) + "]\nbutton trigger\nwait 0.9\ntexts Battle_BearRunView\n").Contains("Level cleared!"); k++) { }
                    send("wait 40\ntexts Battle_BearRunView\nbutton trigger\nwait 2\ntexts Battle_BearRunView/Level\n");
                }, "--lang", "en");
                // Only output after the echoed wait 40 is checked, so the failed text must not
                // appear once the chase time ends on the shown result; a missing echo makes
                // IndexOf return -1, and Substring then throws.
                string after = output.Substring(output.IndexOf("> wait 40", System.StringComparison.Ordinal));
                Assert.DoesNotContain("failed", after);
                Assert.Contains("Level/TextNum: 2", after);
            }
        }
    }
}
