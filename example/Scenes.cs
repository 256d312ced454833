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
    public static partial class Scenes
    {
        /// <summary>Registers the builder of every scene that Application.LoadLevel loads.</summary>
        public static void Register()
        {
            Host.RegisterScene("BootScene", Boot);
            Host.RegisterScene("DownloadScene", Download);
            Host.RegisterScene("Title", Title);
            Host.RegisterScene("Home", Home);
            Host.RegisterScene("InGameScene", InGame);
            Host.RegisterScene("SoundTestScene", SoundTest);
            Host.RegisterScene("TestMain", HttpTest);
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
        /// layer (mask, error dialog) and the crash reports (SmartBeat), Facebook's warnings, the
        /// purchase observer, and the SoundManager made from its prefab.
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
            Add<SmartBeat.SmartBeatBehaviour>(Node("SmartBeat", net.transform));
            net.SetActive(true);

            GameObject facebook = Node("FacebookController", null, false);
            GameObject connectWarning = Node("ConnectWarning", facebook.transform, false);
            GameObject disconnectWarning = Node("DisconnectWarning", facebook.transform, false);
            GameObject connectError = Node("ConnectError", facebook.transform, false);
            Button connectCancel = Button("Cancel", connectWarning);
            FacebookController facebookController = Add<FacebookController>(facebook, "connectionLayerController_", connection,
                "connectWarning_", connectWarning, "disconnectWarning_", disconnectWarning, "connectError_", connectError,
                "connectWarningConfirm_", Button("Confirm", connectWarning), "connectWarningCancel_", connectCancel,
                "disconnectWarningConfirm_", Button("Confirm", disconnectWarning), "disconnectWarningCancel_", Button("Cancel", disconnectWarning),
                "connectErrorConfirm_", Button("Confirm", connectError));
            connectCancel.onClick.AddPersistentListener(facebookController.OnPushLoginWarningCancel);
            facebook.SetActive(true);

            GameObject purchase = Node("PurchaseObserver", null, false);
            purchase.tag = "PurchaseObserver";
            Add<Gold.PurchaseObserver>(purchase);
            purchase.SetActive(true);

            UnityEngine.Object.Instantiate(SoundManagerPrefab());
        }

        /// <summary>The SoundManager prefab, with its SoundData prefab of blank sound files.</summary>
        private static GameObject SoundManagerPrefab()
        {
            GameObject soundData = Host.Prefab("SoundData");
            TextAsset[] files = new TextAsset[Enum.GetValues(typeof(SoundFileId)).Length];
            for (int i = 0; i < files.Length; i++) files[i] = new TextAsset(new byte[0]);
            Add<SoundData>(soundData, "soundFileTbl", files);
            GameObject soundManager = Host.Prefab("SoundManager");
            Add<SoundManager>(soundManager, "prefabSoundData", soundData);
            return soundManager;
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

        /// <summary>
        /// The title: the Play, Facebook, option and promotion (E mark) buttons, the version text,
        /// the terms window shown on first boot, the option window and the in-app web page, their
        /// buttons wired to the scene's handlers as in the scene file.
        /// </summary>
        public static void Title()
        {
            GameObject root = Node("Title", null, false);
            WebView(root.transform);
            GameObject terms = Node("TermsService", root.transform, false);
            Title.TermsService termsService = Add<Title.TermsService>(terms);
            Button("Confirm", terms).onClick.AddListener(termsService.OnPushComfirm);
            Button("Cancel", terms).onClick.AddListener(termsService.OnPushCancel);
            Button("Terms", terms).onClick.AddListener(termsService.OnPushTermsService);
            Button play = Button("PlayButton", root);
            Button facebookLogin = Button("FacebookLogin", root);
            Button facebookLogout = Button("FacebookLogout", root);
            Title.TitleScene title = Add<Title.TitleScene>(root, "playButton_", play,
                "facebookLogin_", facebookLogin.gameObject, "facebookLogout_", facebookLogout.gameObject,
                "optionWindow_", OptionWindow(root.transform).GetComponent<Home.OptionWindow>(),
                "appVersion_", Label("AppVersion", root), "termsServiceWindow_", termsService);
            play.onClick.AddListener(title.OnPushPlay);
            facebookLogin.onClick.AddListener(title.OnPushFacebookLogin);
            facebookLogout.onClick.AddListener(title.OnPushFacebookLogout);
            Button("OptionButton", root).onClick.AddListener(title.OnPushOption);
            Button("EMark", root).onClick.AddListener(title.OnPushEMark);
            root.SetActive(true);
        }

        /// <summary>
        /// The sound test scene: the number field (its text shown by the Text the script reads),
        /// ended edits wired to OnNumChange, the play (1) and stop (2) buttons to OnUIButton.
        /// </summary>
        public static void SoundTest()
        {
            GameObject root = Node("SoundTestScene", null, false);
            InputField number = Add<InputField>(Node("Number", root.transform));
            number.textComponent = Label("Text", number.gameObject);
            SoundTestScene scene = Add<SoundTestScene>(root, "prefabSoundManager", SoundManagerPrefab(), "textSeName", Label("Name", root),
                "inputSeNum", number.textComponent, "textNumLength", Label("Length", root));
            number.onEndEdit.AddListener(scene.OnNumChange);
            Button("Play", root).onClick.AddListener(() => scene.OnUIButton(1));
            Button("Stop", root).onClick.AddListener(() => scene.OnUIButton(2));
            root.SetActive(true);
        }

        /// <summary>The HTTP test scene: its script, which draws its fields and buttons itself (OnGUI).</summary>
        public static void HttpTest()
        {
            Add<TestMain>(Node("TestMain", null));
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

        public static Button Button(string name, GameObject parent)
        {
            return Add<Button>(Node(name, parent.transform));
        }
    }
}
