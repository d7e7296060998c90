/*
 * Drives a scripted host session from the hall into ColorMaster level 1 and checks the result of
 * photographing the bear. A fully sprayed doll is judged Great, and after the confirm button
 * reloads the battle scene the level reads 2 and the saved pref holds i:2. A doll with only its
 * head sprayed is judged Wrong, the game stays in the battle scene, and the pref is never written.
 */
using Xunit;

namespace Game.Tests
{
    public class ColorMasterTests
    {
        // From the start to level 1 of ColorMaster in level mode.
        const string ToLevelOne =
            "wait-scene Hall 20\n" +
            "click DialogView/IKnowBtnIma/IKnowBtn\n" +
            "click HallView/Sort/Viewport/Content/Puzzle\n" +
            "click HallView/AllPanel/Puzzle/Normal/Viewport/Content/ColorMaster\n" +
            "click ChoseGameModeView/LevelMode\n" +
            "click SCPView/StartGame\n" +
            "wait-scene Battle_ColorMaster 20\n" +
            "wait 1\n" +
            "button trigger\n" +
            "wait 1\n";

        // Sprays the part of level 1's doll (the bear) with the colour under the pick point.
        static string Spray(string part)
        {
            return "aim Bear(Clone)/" + part + "\nwait 1\naim Bear(Clone)/" + part + "\nbutton trigger 1\n";
        }

        [Fact]
        public void PaintingTheDollInItsColoursWinsTheLevelAndUnlocksTheNext()
        {
            using (var host = new HostSession())
            {
                // Head and Legs are sprayed after holding d for half a second, and Belly after
                // holding a for a second. Clicking Camera/Image takes the photo, then the script
                // waits for Great, confirms the dialog and waits for the battle scene to load
                // again so the level number can be read.
                string output = host.Run(ToLevelOne +
                    "press d\nwait 0.5\nrelease d\n" + Spray("Head") + Spray("Legs") +
                    "press a\nwait 1\nrelease a\n" + Spray("Belly") +
                    "click Camera/Image\n" +
                    "wait-text Great 3\n" +
                    "wait 1\n" +
                    "click DialogView/BackOrConfirmBtn\n" +
                    "wait-scene Battle_ColorMaster 20\n" +
                    "wait 1\n" +
                    "texts Battle_ColorMasterView/Level\n", "--lang", "en");

                Assert.Contains("shown: Great", output);
                Assert.Contains("Level/TextNum: 2", output);
                // The pref string carries a type prefix before the number, so level 2 is stored as
                // "i:2".
                Assert.Equal("i:2", host.PlayerPref("COLORMASTER_LU_LEVEL"));
            }
        }

        [Fact]
        public void APhotoOfTheDollInOtherColoursIsWrongAndPlayGoesOn()
        {
            using (var host = new HostSession())
            {
                string output = host.Run(ToLevelOne + Spray("Head") +
                    "click Camera/Image\n" +
                    "wait-text Wrong 3\n" +
                    "wait 2\n" +
                    "find Battle_ColorMasterView/DialogView\n" +
                    "scene\n", "--lang", "en");

                Assert.Contains("shown: Wrong", output);
                // Two seconds after Wrong, the result dialog is no longer active, so the failed
                // photo leaves no dialog open.
                Assert.Contains("? no active object Battle_ColorMasterView/DialogView", output);
                // The echoed command followed directly by the scene line shows that play stayed in
                // Battle_ColorMaster rather than returning to the hall.
                Assert.Contains("> scene\nscene Battle_ColorMaster", output);
                Assert.Null(host.PlayerPref("COLORMASTER_LU_LEVEL"));
            }
        }
    }
}
