/*
 * Drives the sound manager and the sound test scene through the test host, then checks each result
 * against the native library using the sound id the manager holds. Playing reads the manager's
 * private soundControlTbl, takes the row at the file's index and asserts that sound exists before
 * returning its id. That id is then used for later volume or existence checks. Shown and Press
 * reach the scene's child objects by name.
 */
using System;
using System.Reflection;
using Sound;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The sound manager over the native sound stand-in, and the sound test scene.</summary>
    public class SoundTests : StandInTest
    {
        [Fact]
        public void ManagerPlaysAndStopsBgmAndSeAtTheSavedVolumes()
        {
            // The volumes are set before the persistent scene loads and a frame runs, and the
            // asserts below expect the playing sounds at exactly these values.
            Utility.PlayerPrefsWrapper.BgmVolume = 0.5f;
            Utility.PlayerPrefsWrapper.SeVolume = 0.25f;
            Example.Scenes.Persistent();
            Host.Frame();
            SoundManager sound = SoundManager.Instance;

            sound.Play(SoundType.TITLE_BGM);
            sound.Play(SoundType.START_BUTTON);
            // The title id is kept so it can still be checked after another BGM plays.
            int title = Playing(sound, SoundFileId.BGM_Title);
            Assert.Equal(0.5f, SdLibAPI.SdSoundSystem_SoundCtrl_GetVolume(title));
            Assert.Equal(0.25f, SdLibAPI.SdSoundSystem_SoundCtrl_GetVolume(Playing(sound, SoundFileId.SE_UI_Tap)));

            // One BGM at a time: the map's stops the title's.
            sound.Play(SoundType.MAP_BGM);
            Assert.Equal(0, SdLibAPI.SdSoundSystem_SoundCtrl_IsExist(title));
            int map = Playing(sound, SoundFileId.BGM_Map);
            sound.Stop(SoundType.MAP_BGM);
            Assert.Equal(0, SdLibAPI.SdSoundSystem_SoundCtrl_IsExist(map));
        }

        [Fact]
        public void TestScenePlaysAndStopsTheSoundOfTheNumberTyped()
        {
            Load("SoundTestScene");
            Host.Frame();
            GameObject scene = GameObject.Find("SoundTestScene");
            // Once the first frame has run, the Length text must read exactly this string.
            Assert.Equal("0 - 108", Shown(scene, "Length"));

            InputField number = scene.transform.Find("Number").GetComponent<InputField>();
            number.Type("4");
            Assert.Equal("MAP_BGM", Shown(scene, "Name"));
            Press(scene, "Play");
            // The manager is looked up by this object name, so the test fails here if the scene
            // has not created that object.
            SoundManager sound = GameObject.Find("SoundManager(Clone)").GetComponent<SoundManager>();
            int map = Playing(sound, SoundFileId.BGM_Map);
            Press(scene, "Stop");
            Assert.Equal(0, SdLibAPI.SdSoundSystem_SoundCtrl_IsExist(map));

            // An empty field is not a number: the sound chosen stays.
            number.Type(string.Empty);
            Assert.Equal("MAP_BGM", Shown(scene, "Name"));
        }

        private static string Shown(GameObject scene, string text)
        {
            return scene.transform.Find(text).GetComponent<Text>().text;
        }

        private static void Press(GameObject scene, string button)
        {
            scene.transform.Find(button).GetComponent<Button>().onClick.Invoke();
        }

        /// <summary>The id of the sound playing from that file, checked with the native library.</summary>
        private static int Playing(SoundManager sound, SoundFileId file)
        {
            // The table is private and read by reflection, and its row for a file sits at that
            // file's SoundFileId value.
            Array table = (Array)typeof(SoundManager).GetField("soundControlTbl", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(sound);
            object row = table.GetValue((int)file);
            int id = (int)row.GetType().GetField("soundID").GetValue(row);
            Assert.NotEqual(0, SdLibAPI.SdSoundSystem_SoundCtrl_IsExist(id));
            return id;
        }
    }
}
