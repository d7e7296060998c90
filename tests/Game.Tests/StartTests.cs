/*
 * Drives the game through HostSession with newline-separated command scripts, then checks the text
 * each run returns and the files left in the session's Persistent folder. Each test opens its own
 * session in a using block, so it is disposed at the end. Some tests call Run twice on one
 * session, and the second script then starts from what the first one saved. Most scripts begin
 * with ToHall. The checks look for output lines such as "scene X", "found path", "clicked path",
 * "? no active object path" or "path: text". Count gives an exact number of hits where Contains is
 * not enough.
 */
using System.IO;
using Xunit;

namespace Game.Tests
{
    // The common jobs, each from the start: boot, login with the controller, hall, level select,
    // mode choice and guide.
    public class StartTests
    {
        // From the start to the hall, with the first-run tip closed by the trigger.
        const string ToHall = "wait-scene Hall 20\nwait 1\nbutton trigger\nwait 1\n";

        [Fact]
        public void StartCopiesTheConfigurationAndLogsInWithTheControllerInTheSystemLanguage()
        {
            using (var s = new HostSession())
            {
                // The --lang en arguments make every expected text English. The script waits for
                // Login and then for Hall, each bounded by the number after the scene name, and
                // only then reads the Sort texts.
                string o = s.Run("wait-scene Login 10\nwait-scene Hall 20\ntexts Sort\n", "--lang", "en");
                Assert.Contains("scene Login", o);
                Assert.Contains("scene Hall", o);
                Assert.Contains("Content/Hot/Select: Hot", o);
                // The two XML files must exist under Persistent once the run ends, which is how
                // the test sees that the configuration was copied.
                Assert.True(File.Exists(Path.Combine(s.Persistent, "Hall.xml")));
                Assert.True(File.Exists(Path.Combine(s.Persistent, "RememberWord.xml")));
            }
        }

        [Fact]
        public void WithoutAGyroscopeThePlayerChoosesToGoOnOrToQuit()
        {
            using (var s = new HostSession())
            {
                // The first run takes the Confirm button, and the game must then go on to Login.
                string o = s.Run("wait 1\ntexts DialogView/ContentTxt\nclick DialogView/ConfirmBtnIma/ConfirmBtn\nwait-scene Login 10\n", "--no-gyroscope", "--lang", "en");
                Assert.Contains("no gyroscope", o);
                Assert.Contains("scene Login", o);
                // The second run on the same session passes only --no-gyroscope and takes Cancel.
                // After that the output must show the quit and must not report the Start scene.
                o = s.Run("wait 1\nclick DialogView/CancelBtnIma/CancelBtn\nwait 1\nscene\n", "--no-gyroscope");
                Assert.Contains("application quit", o);
                Assert.DoesNotContain("scene Start", o);
            }
        }

        [Fact]
        public void AControllerSwitchedOffFailsTheSearchUntilTheRetryFindsIt()
        {
            using (var s = new HostSession())
            {
                // The controller is switched on only after the failed search has put its text in
                // the dialog. The Confirm click then retries the search, which must now reach the
                // hall.
                string o = s.Run("wait 3\nscene\ntexts DialogView/ContentTxt\ncontroller on\nclick DialogView/ConfirmBtnIma/ConfirmBtn\nwait-scene Hall 20\n", "--controller-off", "--lang", "en");
                Assert.Contains("scene Login", o);
                Assert.Contains("DialogView/ContentTxt: No device found", o);
                Assert.Contains("scene Hall", o);
            }
        }

        [Fact]
        public void HallSettingsAreKeptAcrossARestart()
        {
            using (var s = new HostSession())
            {
                // This run only flips three settings. The next Run restarts on the same session,
                // so whatever it reads back has to come from saved state.
                s.Run(ToHall + "click SettingOption/vibrateSwitch\nclick SettingOption/voiceSwitch\nclick SettingOption/HightFrameBtn\n");
                string o = s.Run("wait-scene Hall 20\nfind SettingOption/vibrateSwitch\nfind SettingOption/voiceSwitch\nfind SettingOption/HightFrameBtn\ntexts DialogView\n");
                // Each colour read after the restart must match the state left by the single click
                // on that control in the first run.
                Assert.Contains("vibrateSwitch color 0.5,0.5,0.5", o);
                Assert.Contains("voiceSwitch color 0.5,0.5,0.5", o);
                Assert.Contains("HightFrameBtn color 1,1,1", o);
                // The first-run tip shows once only.
                Assert.Contains("(no text shown)", o);
            }
        }

        [Fact]
        public void TheTriggerClosesTheFirstRunTipAndStopsTheSettingsPulse()
        {
            using (var s = new HostSession())
            {
                // HightFrameBtn is read twice, 0.3 apart. Both reads must show the same grey, so a
                // pulse still running would make the count differ from 2.
                string o = s.Run(ToHall + "texts DialogView\nfind SettingOption/HightFrameBtn\nwait 0.3\nfind SettingOption/HightFrameBtn\n");
                Assert.Contains("(no text shown)", o);
                Assert.Equal(2, Count(o, "HightFrameBtn color 0.5,0.5,0.5"));
            }
        }

        [Fact]
        public void TheUpdateServersNoticeOpensInTheHallAndIsRememberedWhenClosed()
        {
            using (var s = new HostSession())
            {
                // The --notice JSON is handed to the game. Its "four" value joins two level names
                // with a dash, and the output must list them as two quoted names.
                string o = s.Run(ToHall + "texts HallView/dialogHelp/HelpMask\nclick HallView/dialogHelp/Close\nprefs UPDATESHOW\n",
                    "--notice", "{\"one\":2,\"two\":\"New levels\",\"three\":2,\"four\":\"TankBattle-GunBattle\"}");
                Assert.Contains("HelpText: New levels", o);
                Assert.Contains("\"TankBattle\",\"GunBattle\"", o);
                // After the notice is closed, prefs must report UPDATESHOW as 2.
                Assert.Contains("UPDATESHOW = 2", o);
            }
        }

        [Fact]
        public void EscapeAsksBeforeQuitting()
        {
            using (var s = new HostSession())
            {
                // Escape is pressed twice: the first prompt is cancelled and the second confirmed.
                // The scene command after Cancel must still report the hall.
                string o = s.Run(ToHall + "key escape\nwait 1\nclick DialogView/CancelBtnIma/CancelBtn\nwait 1\nscene\nkey escape\nwait 1\nclick DialogView/ConfirmBtnIma/ConfirmBtn\nwait 1\nscene\n");
                // Count needs exactly two "scene Hall" lines, newline included, across the whole
                // output.
                Assert.Equal(2, Count(o, "scene Hall\n"));
                Assert.Contains("application quit", o);
            }
        }

        [Fact]
        public void TheHallShowsOneCategoryAtATimeAndKeepsTheChosenOneOn()
        {
            using (var s = new HostSession())
            {
                // Hot is the category shown first, so one click on Shooting must hide AllPanel/Hot
                // and turn Hot off. A second click on Shooting must leave it on rather than toggle
                // it off.
                string o = s.Run(ToHall + "find HallView/SortItem\nclick Sort/Viewport/Content/Shooting\nfind AllPanel/Hot\nfind Sort/Viewport/Content/Hot\n"
                    + "click Sort/Viewport/Content/Shooting\nfind AllPanel/Shooting\nfind Sort/Viewport/Content/Shooting\n");
                Assert.Contains("? no active object HallView/SortItem", o);
                Assert.Contains("? no active object AllPanel/Hot", o);
                Assert.Contains("Content/Hot on=False", o);
                Assert.Contains("HallView/AllPanel/Shooting\n", o);
                Assert.Contains("Content/Shooting on=True", o);
            }
        }

        [Fact]
        public void TheLevelSelectUnlocksTheSavedLevelsAndStartsTheChosenOne()
        {
            using (var s = new HostSession())
            {
                // The preference file is written before the run, as a key, a tab and a value with
                // an i: prefix. This makes the level select open with level 2 already saved.
                File.WriteAllText(Path.Combine(s.Persistent, "PlayerPrefs.txt"), "TURNBLOCK_LU_LEVEL\ti:2\n");
                string o = s.Run(ToHall + "click Sort/Viewport/Content/Puzzle\nclick TurnBlock\nwait 1\n"
                    + "find Plane0/Level2/Lock\nfind Plane0/Level3/Lock\nclick Plane0/Level2\nclick SCPView/StartGame\n"
                    + "wait-scene Battle_TurnBlock 20\nwait 12\ntexts TurnBlockView/GameLevel_Image\n"
                    + "click TurnBlockView/BackHall_Button\nwait 1\nclick TurnBlockView/DialogView/ConfirmBtnIma/ConfirmBtn\nwait-scene Hall 20\nwait 1\nfind SCPView\n");
                Assert.Contains("? no active object Plane0/Level2/Lock", o);
                Assert.Contains("found GameMgr/2DRoot/UICameraUI/UIRoot/SCPView/SelectLevelPlane/Plane/Plane0/Level3/Lock", o);
                Assert.Contains("scene Battle_TurnBlock", o);
                // The ": 2" line is the GameLevel_Image text read in battle, showing that level 2
                // was the one started.
                Assert.Contains(": 2\n", o);
                Assert.Contains("found GameMgr/2DRoot/UICameraUI/UIRoot/SCPView\n", o);
            }
        }

        [Fact]
        public void ColorMastersTileAsksForTheModeBeforeTheLevelSelect()
        {
            using (var s = new HostSession())
            {
                // SCPView is looked for twice: it must be absent while the mode choice is open and
                // found after LevelMode is clicked.
                string o = s.Run(ToHall + "click Sort/Viewport/Content/Puzzle\nclick ColorMaster\nwait 1\nfind SCPView\nclick ChoseGameModeView/LevelMode\nwait 1\nfind SCPView\n");
                Assert.Contains("? no active object SCPView", o);
                Assert.Contains("clicked GameMgr/2DRoot/UICameraUI/UIRoot/ChoseGameModeView/LevelMode", o);
                Assert.Contains("found GameMgr/2DRoot/UICameraUI/UIRoot/SCPView", o);
            }
        }

        [Fact]
        public void TheGuideTypesItsTextThenLetsTheGameBegin()
        {
            using (var s = new HostSession())
            {
                string o = s.Run(ToHall + "click Sort/Viewport/Content/Puzzle\nclick TurnBlock\nwait 1\nclick SCPView/StartGame\n"
                    + "wait-scene Battle_TurnBlock 20\nwait 1\ntexts GuildView\nwait 12\nfind GuildView\n", "--lang", "en");
                // The first GuildText line is read one wait after the battle loads. IndexOf gives
                // -1 when the line is absent, and the output passed as the message shows the whole
                // run on failure.
                int typed = o.IndexOf("GuildView/GuildBotton/GuildText: ");
                Assert.True(typed > 0, o);
                string partial = o.Substring(typed).Split('\n')[0];
                // Under 120 characters means the text was still being typed. The later find after
                // wait 12 must show the guide gone.
                Assert.True(partial.Length < 120, partial);
                Assert.Contains("? no active object GuildView", o);
            }
        }

        /// <summary>
        /// Restarts the search one character past each hit, so overlapping hits count too: "aa" in
        /// "aaa" gives 2.
        /// </summary>
        static int Count(string text, string part)
        {
            int n = 0;
            for (int i = text.IndexOf(part); i >= 0; i = text.IndexOf(part, i + 1)) n++;
            return n;
        }
    }
}
