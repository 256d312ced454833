// The host's part of loading each scene: it builds the objects that the scene's scripts need
// and sets their serialized fields, as Unity's scene loading would from the scene files, which
// are not written. Art is left blank.
using System;
using beans;
using Sound;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static class Scenes
    {
        /// <summary>Registers the builder of every scene that Application.LoadLevel loads.</summary>
        public static void Register()
        {
            Host.RegisterScene("BootScene", Boot);
            Host.RegisterScene("DownloadScene", Download);
            Host.RegisterScene("Title", () => { });
        }

        /// <summary>The boot scene, with what lives from there on (Persistent).</summary>
        public static void Boot()
        {
            GameObject root = Node("BootScene", null, false);
            Add<BootScene>(root, "bootSceneVisibleTime_", 1f);
            Persistent();
            root.SetActive(true);
        }

        /// <summary>
        /// What the boot scene holds that lives on through every scene: NetAPI with its connection
        /// layer (mask, error dialog), and the SoundManager made from its prefab.
        /// </summary>
        public static void Persistent()
        {
            GameObject net = Node("NetAPI", null, false);
            GameObject layer = Node("ConnectionLayer", net.transform);
            GameObject dialog = Node("ErrorDialog", layer.transform);
            Add<Utility.Dialog>(dialog,
                "header_", Label("Header", dialog), "message_", Label("Message", dialog),
                "buttonText_", Label("ButtonText", dialog), "button_", Add<Button>(Node("OKButton", dialog.transform)));
            ConnectionLayerController connection = Add<ConnectionLayerController>(layer,
                "errorDialog_", dialog, "mask_", Node("Mask", layer.transform), "connectiongImage_", Node("ConnectingImage", layer.transform));
            Add<NetAPI>(net, "connectionLayerController_", connection);
            net.SetActive(true);

            GameObject soundData = Host.Prefab("SoundData");
            TextAsset[] files = new TextAsset[Enum.GetValues(typeof(SoundFileId)).Length];
            for (int i = 0; i < files.Length; i++) files[i] = new TextAsset(new byte[0]);
            Add<SoundData>(soundData, "soundFileTbl", files);
            GameObject soundManager = Host.Prefab("SoundManager");
            Add<SoundManager>(soundManager, "prefabSoundData", soundData);
            UnityEngine.Object.Instantiate(soundManager);
        }

        /// <summary>The download scene: its progress slider and percent text, and the slider's tween.</summary>
        public static void Download()
        {
            GameObject root = Node("DownloadScene", null, false);
            Add<UITween.TweenValue>(root, "duration_", 0.5f);
            Add<DownloadScene.DownloadScene>(root,
                "slider_", Add<Slider>(Node("Slider", root.transform)), "percent_", Label("Percent", root));
            root.SetActive(true);
        }

        /// <summary>A GameObject, under parent when given.</summary>
        public static GameObject Node(string name, Transform parent, bool active = true)
        {
            GameObject go = new GameObject(name);
            go.SetActive(active);
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        /// <summary>Adds a component and sets its serialized fields from name, value pairs.</summary>
        public static T Add<T>(GameObject go, params object[] fields) where T : Component
        {
            T component = go.AddComponent<T>();
            for (int i = 0; i < fields.Length; i += 2) Host.SetField(component, (string)fields[i], fields[i + 1]);
            return component;
        }

        public static Text Label(string name, GameObject parent)
        {
            return Add<Text>(Node(name, parent.transform));
        }
    }
}
