/*
 * Builds every prefab and both scenes in code and hands them to Host. Register makes the gameplay
 * prefabs, then the UI prefabs, then the windows, all under one inactive holder. It registers each
 * prefab by its path and registers Startup and DropDunkGameplay as builder callbacks. Builders
 * share a few helpers: Go and Prefab make objects, Img and Txt place UI elements in screen pixels,
 * and Add and Set push inspector-style field values through Host.Set. Later builders look prefabs
 * up by path in the shared prefabs dictionary, so a prefab must exist before anything reads it.
 * Two static fields carry the settings window's Facebook buttons from BuildWindows to
 * BuildStartup.
 */
using System.Collections.Generic;
using System.Linq;
using H.Common;
using H.Common.Utils;
using H.Framework.Scenes;
using H.Framework.Share;
using H.Framework.Utils;
using H.Framework.Windows;
using H.Framework.Windows.Behaviours;
using H.Games.DropDunk.Cameras;
using H.Games.DropDunk.Code.Core;
using H.Games.DropDunk.Code.Effects;
using H.Games.DropDunk.Code.Gameplay;
using H.Games.DropDunk.Code.UI;
using H.Games.DropDunk.Configs;
using H.Games.DropDunk.Gameplay;
using H.Internal.Avatars;
using H.Internal.CrossPromo;
using H.Internal.Hub;
using H.Internal.Listeners;
using H.Internal.RetentionBonus;
using H.Internal.Windows;
using H.Internal.Windows.Animations;
using H.Internal.Windows.InGameWindows.CurrencyAddAnimation;
using H.Internal.Windows.RetentionBonus;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;

namespace DropDunkPlayer
{
    /// <summary>
    /// The scenes and prefabs that Unity would load from the project's assets, built in code once, with their fields
    /// and buttons wired as the inspector would. Portrait 1080x1920; the camera's orthographic size is 10.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Program loads this scene first, right after Register.
        /// </summary>
        public const string Startup = "Startup";
        /// <summary>
        /// BuildGameplay is registered under this name; Host runs that builder when a scene of this
        /// name loads.
        /// </summary>
        public const string Gameplay = "DropDunkGameplay";

        /// <summary>
        /// The square of 1.97, about 3.88; each ball prefab's Rigidbody2D gets it as
        /// m_GravityScale.
        /// </summary>
        private const float BallGravityScale = 1.97f * 1.97f;

        /// <summary>
        /// Maps a path such as "Balls/Ball_Orange" to its prefab object. Register fills it, and
        /// BuildGameplay still reads it when the gameplay scene is built.
        /// </summary>
        private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        /// <summary>
        /// Inactive parent of every prefab object while Register runs; it is destroyed once the
        /// prefabs are registered.
        /// </summary>
        private static Transform holder;
        /// <summary>
        /// Set by BuildWindows and wired in BuildStartup, so Register must run before Startup is
        /// built; until then both buttons are null.
        /// </summary>
        private static Button facebookLogIn;
        private static Button facebookLogOut;

        /// <summary>Registers the prefabs (Resources assets) and the scenes; call after Host.Reset.</summary>
        public static void Register()
        {
            // Emptied so that a second Register starts with no entries left from an earlier run.
            prefabs.Clear();
            holder = new GameObject("Prefabs").transform;
            // Deactivated before any prefab is parented under it, so every prefab object built
            // below is inactive in the hierarchy.
            holder.gameObject.SetActive(false);
            // UI prefabs must come before the windows, because BuildWindows reads the
            // CustomizationItemButton, AvatarButton, URLButton, AddCurrencyAnimation and
            // ItemRecieveAnimation prefabs that BuildUiPrefabs makes.
            BuildGameplayPrefabs();
            BuildUiPrefabs();
            BuildWindows();
            foreach (var prefab in prefabs)
            {
                // Each prefab is registered under its path key, for example "Prefabs/Coin".
                Host.RegisterAsset(prefab.Key, prefab.Value);
            }

            // Runs only after every RegisterAsset call; the dictionary still holds its references
            // for BuildGameplay.
            Object.Destroy(holder.gameObject);
            // The builders are passed, not called, here; Host invokes each one when its scene
            // loads.
            Host.RegisterScene(Startup, BuildStartup);
            Host.RegisterScene(Gameplay, BuildGameplay);
        }

        // ---- scenes ----

        private static void BuildStartup()
        {
            // StartupSceneLoader is the only plain scene object here; the fade, social,
            // login-listener, analytics and hub objects come from Persistent.
            Add<StartupSceneLoader>(Go("StartupSceneLoader"));

            var fade = Persistent("SceneFade");
            fade.AddComponent<Canvas>();
            Add<SceneFade>(fade);
            // The loading indicator is a child of the fade object, so it sits under that object's
            // Canvas.
            Add<CircleLoadingIndicator>(Img("Loading", fade.transform).gameObject);

            var social = Add<SocialController>(Persistent("SocialController"));
            Add<FacebookLoginListener>(Persistent("FacebookLoginListener"));
            Add<DropDunkAnalyticsController>(Persistent("DropDunkAnalyticsController"));
            Add<HubController>(Persistent("HubController"));

            // the settings window's Facebook buttons are wired to the app's social controller
            Host.Wire(facebookLogIn.onClick, social, nameof(SocialController.LogInFacebook));
            Host.Wire(facebookLogOut.onClick, social, nameof(SocialController.LogOutFacebook));
        }

        /// <summary>
        /// Builds the gameplay scene: camera, singletons, background, sound, trigger areas, player,
        /// two cannons, coin area, HUD and the GameMaster that references most of them.
        /// </summary>
        private static void BuildGameplay()
        {
            var camera = Go("Main Camera");
            camera.tag = "MainCamera";
            // With orthographic size 10 the view is 20 units tall and 20 × 1080 / 1920 = 11.25
            // units wide. So x spans about ±5.6 and y ±10 around the origin, and the positions
            // below fit inside that.
            camera.transform.position = new Vector3(0, 0, -10);
            Add<Camera>(camera, "m_OrthographicSize", 10f);
            Add<CameraManager>(camera);

            Add<ObjectPool>(Go("ObjectPool"));
            Add<GamestateController>(Go("Gamestate"));
            Add<TouchController>(Go("TouchController"));
            Add<ConsoleManager>(Go("ConsoleManager"));
            Add<ScreenShot>(Go("ScreenShot"));
            // Each material is loaded from Materials/ and has its _Color1 and _Color2 overwritten
            // by Material before BackgroundController receives it.
            Add<BackgroundController>(Go("Background"),
                "defaultMaterial", Material("Background", Color.black, new Color(0.5f, 0.5f, 0.5f)),
                "flashMaterial", Material("Flash", Color.white, new Color(1f, 0.9f, 0.2f)),
                "flashPerferctMaterial", Material("FlashPerfect", new Color(1f, 0.2f, 0.2f), new Color(1f, 0.9f, 0.2f)));
            Sound(Go("Sound"));
            Environment();

            var player = Go("Player");
            player.tag = Tag.Player;
            // At y −6 the player is four units above the visible bottom edge at −10 and three
            // above the Ground trigger at −9.
            player.transform.position = new Vector3(0, -6, 0);
            player.transform.localScale = new Vector3(2f, 0.4f, 1f);
            Add<BoxCollider2D>(player);
            var playerSkin = Add<SpriteRenderer>(Go("Skin", player.transform));
            // Customization sprites are listed with the default first, so index 0 is
            // Player_Default.
            Add<Player>(player, "bounceParticle", prefabs["Particles/Bounce"], "playerSprite", playerSkin,
                "customizationSprites", Sprites("Player_Default", "Player_Wood"));

            // Cannon places both at y 8, and x ±4.8 lies inside the ±5.625 half-width of the view.
            var cannons = new List<Cannon> { Cannon("CannonLeft", -4.8f), Cannon("CannonRight", 4.8f) };
            var spawner = Add<BallSpawner>(Go("BallSpawner"), "cannons", cannons);

            // A 6 by 4 trigger centred at (0, 1) covers x −3..3 and y −1..3; CoinSpawner receives
            // it as spawnArea.
            var coinArea = Add<BoxCollider2D>(Go("CoinArea"), "m_IsTrigger", true, "m_Size", new Vector2(6, 4));
            coinArea.transform.position = new Vector3(0, 1, 0);
            var coins = Add<CoinSpawner>(Go("CoinSpawner"), "coinPrefab", prefabs["Prefabs/Coin"], "spawnArea", coinArea);

            // The HUD is built before the popup, because the popup is parented under the transform
            // Hud returns.
            var hud = Hud();
            var popup = Go("PopupText", hud);
            var label = Txt("PopupLabel", popup.transform);
            // The label starts inactive; PopupText receives it as textLabel with a default font
            // size of 40.
            label.gameObject.SetActive(false);
            var popupText = Add<PopupText>(popup, "textLabel", label, "defaultFontSize", 40);

            // A ballCount of 3 matches the three Life images in the HUD's BallCounter; both
            // baskets are built inline here, at x ±4.5.
            Add<GameMaster>(Go("GameMaster"), "ballCount", 3, "ballFrequency", 2f, "player", player.GetComponent<Player>(),
                "ballSpawner", spawner, "basketLeft", Basket("BasketLeft", -4.5f), "basketRight", Basket("BasketRight", 4.5f),
                "coinSpawner", coins, "playerErrorFactor", 0.5f, "popupText", popupText, "inGameFont", Resources.Load<Font>("Fonts/GameFont"));

            Go("Windows").AddComponent<Canvas>();
        }

        /// <summary>
        /// Ground is a 14 by 1 trigger at y −9, below the player. Environment is 12 by 22 at the
        /// origin, covering x ±6 and y ±11, a little larger than the 11.25 by 20 view.
        /// </summary>
        private static void Environment()
        {
            var ground = Go("Ground");
            ground.tag = Tag.Ground;
            ground.transform.position = new Vector3(0, -9, 0);
            Add<BoxCollider2D>(ground, "m_IsTrigger", true, "m_Size", new Vector2(14, 1));

            var environment = Go("Environment");
            environment.tag = Tag.Environment;
            Add<BoxCollider2D>(environment, "m_IsTrigger", true, "m_Size", new Vector2(12, 22));
        }

        /// <summary>
        /// Gives each music track its own child AudioSource, and builds one SoundData for each
        /// SoundType value.
        /// </summary>
        private static void Sound(GameObject sound)
        {
            var menuSource = Go("MenuMusic", sound.transform).AddComponent<AudioSource>();
            var gameplaySource = Go("GameplayMusic", sound.transform).AddComponent<AudioSource>();
            var sounds = new List<SoundData>();
            // Each clip is loaded from "Sounds/" plus the enum value's name, so a new SoundType
            // value picks up its clip by name with no change here.
            foreach (SoundType type in System.Enum.GetValues(typeof(SoundType)))
            {
                sounds.Add(Set(new SoundData(), "type", type, "clips", new List<AudioClip> { Resources.Load<AudioClip>("Sounds/" + type) }));
            }

            Add<Sound>(sound, "menuMusicData", Set(new MusicData(), "clip", Resources.Load<AudioClip>("Sounds/MenuMusic")),
                "menuMusicSource", menuSource,
                "gameplayMusicData", Set(new MusicData(), "clip", Resources.Load<AudioClip>("Sounds/GameplayMusic")),
                "gameplayMusicSource", gameplaySource, "sounds", sounds);
        }

        /// <summary>
        /// Places a cannon at (x, 8) with a green pipe sprite. Both cannons fire the Orange ball
        /// prefab's Ball component and receive the green and red pipe sprites as their cannons
        /// list.
        /// </summary>
        private static Cannon Cannon(string name, float x)
        {
            var cannon = Go(name);
            cannon.transform.position = new Vector3(x, 8, 0);
            var pipe = Add<SpriteRenderer>(Go("Pipe", cannon.transform), "m_Sprite", Resources.Load<Sprite>("Sprites/Pipe_Green"));
            var spawnPoint = Go("SpawnPoint", cannon.transform);
            return Add<Cannon>(cannon, "ball", prefabs["Balls/Ball_Orange"].GetComponent<Ball>(), "spawnPoint", spawnPoint.transform,
                "cannon", pipe, "cannons", Sprites("Pipe_Green", "Pipe_Red"));
        }

        /// <summary>
        /// Builds a basket at (x, 2) with two Basket-tagged 1.4 by 0.5 triggers: Top at local y 0.7
        /// (world 2.7) and Bottom at −0.7 (world 1.3).
        /// </summary>
        private static Basket Basket(string name, float x)
        {
            var basket = Go(name);
            basket.transform.position = new Vector3(x, 2, 0);
            foreach (var trigger in new[] { ("Top", 0.7f), ("Bottom", -0.7f) })
            {
                var part = Go(trigger.Item1, basket.transform);
                part.tag = Tag.Basket;
                part.transform.localPosition = new Vector3(0, trigger.Item2, 0);
                Add<BoxCollider2D>(part, "m_IsTrigger", true, "m_Size", new Vector2(1.4f, 0.5f));
            }

            // The TextMesh label starts inactive, and the AreaEffector2D goes on the basket object
            // itself.
            var label = Add<TextMesh>(Go("Label", basket.transform));
            label.gameObject.SetActive(false);
            return Add<Basket>(basket, "scoreParticle", prefabs["Particles/Score"],
                "perfectParticle", prefabs["Particles/Perfect"].GetComponent<ParticleSystem>(),
                "bestScoreParticle", prefabs["Particles/BestScore"].GetComponent<ParticleSystem>(),
                "textMesh", label, "effector", Add<AreaEffector2D>(basket), "net", Go("Net", basket.transform).transform);
        }

        /// <summary>
        /// Coordinates are pixels on the 1080x1920 screen, so the score at (540, 1700) is centred
        /// near the top and the pause button at (100, 1820) sits at the top left.
        /// </summary>
        private static Transform Hud()
        {
            var hud = Go("HUD");
            hud.AddComponent<Canvas>();
            var score = Txt("Score", hud.transform, "0", 540, 1700);
            Add<GameplayInterfaceController>(hud, "scoreText", score);

            var pause = Img("PauseButton", hud.transform, 100, 1820);
            var pauseButton = Add<PauseButton>(pause.gameObject);
            // The PauseButton component is wired to a Button on the same image, so a click calls
            // PauseGame.
            Host.Wire(Add<Button>(pause.gameObject).onClick, pauseButton, nameof(PauseButton.PauseGame));

            var counter = Go("CurrencyCounter", hud.transform);
            counter.AddComponent<Canvas>();
            var icon = Img("CurrencyIcon", counter.transform, 980, 1850);
            var field = Txt("Currency", counter.transform, "0", 900, 1850);
            // Both counter components receive the same icon and field objects.
            Add<DorraniaSoftCurrencyCounter>(counter, "icon", icon, "field", field);
            Add<CurrencyCounter>(counter, "icon", icon, "field", field);

            var lives = Go("BallCounter", hud.transform);
            // BallCounter gets three Life images and colours them with white as activeColor and
            // grey as inactiveColor.
            var balls = new List<Image> { Img("Life1", lives.transform), Img("Life2", lives.transform), Img("Life3", lives.transform) };
            Add<BallCounter>(lives, "balls", balls, "activeColor", Color.white, "inactiveColor", new Color(0.5f, 0.5f, 0.5f));

            var tutorial = Go("Tutorial", hud.transform);
            Add<Tutorial>(tutorial, "tutorialText", Txt("TutorialText", tutorial.transform, "DRAG TO PLAY"),
                "tutorialImage", Img("TutorialHand", tutorial.transform), "tutorialArrows", Img("TutorialArrows", tutorial.transform));

            Add<InputController>(hud);
            return hud.transform;
        }

        // ---- prefabs ----

        private static void BuildGameplayPrefabs()
        {
            // These four particle prefabs are built pooled, so each also gets a ParticleDestructor
            // with pooled set.
            Particle("Particles/Bounce", true);
            Particle("Particles/Score", true);
            Particle("Particles/Perfect", true);
            Particle("Particles/BestScore", true);

            // One prefab per colour, for example "Balls/Ball_Blue" with sprite
            // "Sprites/Ball_Blue". All three share Ball_Fire as perfectSkin, and only Orange is
            // given to the cannons.
            foreach (var id in new[] { "Orange", "Blue", "Purple" })
            {
                var ball = Prefab("Balls/Ball_" + id);
                ball.tag = Tag.Ball;
                Add<Rigidbody2D>(ball, "m_GravityScale", BallGravityScale);
                Add<CircleCollider2D>(ball, "m_Radius", 0.35f);
                var skin = Add<SpriteRenderer>(Go("Skin", ball.transform), "m_Sprite", Resources.Load<Sprite>("Sprites/Ball_" + id));
                var perfectTrail = Particle(Go("PerfectTrail", ball.transform));
                // The perfect trail starts inactive while the default trail stays active; only
                // DestroyParticle is built pooled.
                perfectTrail.gameObject.SetActive(false);
                Add<Ball>(ball, "skin", skin, "defaultTrail", Particle(Go("DefaultTrail", ball.transform)), "perfectTrail", perfectTrail,
                    "perfectSkin", Resources.Load<Sprite>("Sprites/Ball_Fire"), "destroyParticle", Particle(Go("DestroyParticle", ball.transform), true));
            }

            // The coin lives 4 seconds, and its trigger CircleCollider2D of radius 0.4 is also
            // handed to Coin as coinCollider.
            var coin = Prefab("Prefabs/Coin");
            Add<SpriteRenderer>(coin, "m_Sprite", Resources.Load<Sprite>("Sprites/Coin"));
            Add<Coin>(coin, "lifeTime", 4f, "coinCollider", Add<CircleCollider2D>(coin, "m_IsTrigger", true, "m_Radius", 0.4f));
        }

        /// <summary>
        /// In this form the object comes from Prefab, so it is registered under the path and
        /// parented under the holder.
        /// </summary>
        private static void Particle(string path, bool pooled) => Particle(Prefab(path), pooled);

        /// <summary>
        /// Adds a ParticleSystem with a duration of 1 to an existing object; ParticleDestructor is
        /// added only when pooled is true.
        /// </summary>
        private static ParticleSystem Particle(GameObject go, bool pooled = false)
        {
            var particle = Add<ParticleSystem>(go, "duration", 1f);
            if (pooled)
            {
                Add<ParticleDestructor>(go, "pooled", true);
            }

            return particle;
        }

        /// <summary>
        /// Builds the UI prefabs that the windows reference; most button prefabs get a Button whose
        /// onClick is wired to their own component.
        /// </summary>
        private static void BuildUiPrefabs()
        {
            var urlButton = Prefab("Prefabs/URLButton");
            var urlComponent = Add<URLButton>(urlButton, "image", Add<Image>(urlButton));
            Host.Wire(Add<Button>(urlButton).onClick, urlComponent, nameof(URLButton.OnClick));

            var itemButton = Prefab("Prefabs/CustomizationItemButton");
            Add<Image>(itemButton);
            var item = Add<CustomizationItemButton>(itemButton, "icon", Img("Icon", itemButton.transform),
                "priceText", Txt("Price", itemButton.transform), "selectedMark", Img("Selected", itemButton.transform).gameObject);
            Host.Wire(Add<Button>(itemButton).onClick, item, nameof(CustomizationItemButton.OnClick));

            var avatarButton = Prefab("Prefabs/AvatarButton");
            Add<AvatarView>(avatarButton, "image", Add<Image>(avatarButton));
            var avatar = Add<AvatarButton>(avatarButton, "buttonFrame", Img("Frame", avatarButton.transform).gameObject);
            Host.Wire(avatarButton.GetComponent<Button>().onClick, avatar, nameof(AvatarButton.SetCurrentAvatar));

            // Built before AddCurrencyAnimation, because CoinsProvider takes this prefab's
            // CurrencyAnimationIcon component.
            var coinIcon = Prefab("Prefabs/CurrencyAnimationIcon");
            Add<Image>(coinIcon);
            Add<CurrencyAnimationIcon>(coinIcon);

            var animation = Prefab("Prefabs/AddCurrencyAnimation");
            Add<Canvas>(animation);
            var rotators = Go("Rotators", animation.transform);
            Add<AutoRotate>(rotators, "rotation", new Vector3(0, 0, 90));
            var middle = Go("Middle", animation.transform);
            var explode = Go("Explosion", animation.transform);
            var smoke = Go("Smoke", explode.transform);
            Img("Cloud1", smoke.transform);
            Img("Cloud2", smoke.transform);
            var coinsProvider = Go("Coins", animation.transform);
            // A new parameters instance whose explosion position ranges are 0.3 to 0.7 on x and
            // 0.4 to 0.6 on y; nothing else in it is set here.
            var parameters = ScriptableObject.CreateInstance<CurrencyAnimationParameters>();
            parameters.explosion.positionPercentX = new Vector2(0.3f, 0.7f);
            parameters.explosion.positionPercentY = new Vector2(0.4f, 0.6f);
            // CanvasGroups go on Rotators, on Middle and on the root as bgGroup. The top text and
            // icon sit at the HUD currency counter's spots (900 and 980, 1850), and the centre
            // ones sit around the screen centre.
            Add<AddCurrencyAnimation>(animation, "rotators", Add<CanvasGroup>(rotators),
                "topCurrencyText", Txt("TopCurrency", animation.transform, "", 900, 1850), "topCurrencyImage", Img("TopIcon", animation.transform, 980, 1850),
                "centerCurrencyText", Txt("CenterCurrency", middle.transform, "", 540, 960), "centerCurrencyImage", Img("CenterIcon", middle.transform, 540, 1060),
                "middleGroup", Add<CanvasGroup>(middle), "bgGroup", Add<CanvasGroup>(animation),
                "explodeAnimation", Add<ExplodeAnimation>(explode, "flashImage", Img("ExplosionFlash", explode.transform), "smokeCloudsParent", smoke.transform),
                "flash", Add<CurrencyFlash>(Img("Flash", animation.transform).gameObject),
                "coinsProvider", Add<CoinsProvider>(coinsProvider, "currencyAnimationIconPrefab", coinIcon.GetComponent<CurrencyAnimationIcon>()),
                "parameters", parameters);

            var received = Prefab("Prefabs/ItemRecieveAnimation");
            Add<Canvas>(received);
            var content = Go("Content", received.transform);
            var useButton = Img("UseButton", content.transform).gameObject;
            Add<UseItemButton>(useButton, "buttonAnimator", Add<Animator>(useButton));
            // Content's CanvasGroup becomes animationContent, and the item hides after 1.5.
            Add<ItemRecieveAnimation>(received, "recievedItem", Img("Item", content.transform), "hideTimer", 1.5f, "animationContent", Add<CanvasGroup>(content));
        }

        /// <summary>
        /// Builds each window prefab through Window&lt;T&gt;, then fills its fields with Set;
        /// buttons that open other windows go through Opening, and dismiss buttons go through
        /// CloseButton.
        /// </summary>
        private static void BuildWindows()
        {
            var start = Window<WindowStart>("Start");
            var customizeGroup = Go("CustomizeGroup", start.transform);
            var customize = CustomizeButton(customizeGroup.transform);
            var startButton = Img("StartButton", start.transform, 540, 600);
            Add<StartButton>(startButton.gameObject);
            Opening("RankButton", start.transform, WindowType.Leaderboards);
            Opening("SettingsButton", start.transform, WindowType.Settings);
            // baseColorImages holds just the start button's image.
            Set(start, "raycastBlocker", Img("Blocker", start.transform), "customizeButton", customize, "startButton", startButton.gameObject,
                "crossPromoButton", CrossPromoButton(start.transform), "baseColorImages", new[] { startButton });

            var pause = Window<WindowPause>("Pause");
            var resume = Img("ResumeButton", pause.transform, 540, 900);
            var resumeButton = Add<ResumeButton>(resume.gameObject);
            // The resume Button and the full-screen TapToResume both reach the same ResumeButton:
            // one through this wire, the other through ResumeOnTouch's resumeButton field.
            Host.Wire(Add<Button>(resume.gameObject).onClick, resumeButton, nameof(ResumeButton.Resume), true);
            var tapToResume = Img("TapToResume", pause.transform);
            Add<ResumeOnTouch>(tapToResume.gameObject, "resumeButton", resumeButton);
            Opening("SettingsButton", pause.transform, WindowType.Settings);
            // From Pause the rank button opens InGameLeaderboards, while the Start window's rank
            // button opens Leaderboards.
            Opening("RankButton", pause.transform, WindowType.InGameLeaderboards);
            Set(pause, "raycastBlocker", Img("Blocker", pause.transform), "background", Img("Background", pause.transform).gameObject,
                "resumeFullScreenButton", tapToResume.gameObject, "resumeButton", resume.gameObject,
                "restartButton", RestartButton(pause.transform, true), "baseColorImages", new[] { resume });

            var continueWindow = Window<WindowContinue>("Continue");
            var video = Img("VideoButton", continueWindow.transform, 540, 900).gameObject;
            // One ContinueVideoButton serves both buttons: VideoButton calls ShowVideo and
            // NoThanksButton calls NoThanks.
            var continueButtons = Add<ContinueVideoButton>(video);
            Host.Wire(Add<Button>(video).onClick, continueButtons, nameof(ContinueVideoButton.ShowVideo));
            Host.Wire(Add<Button>(Img("NoThanksButton", continueWindow.transform, 540, 600).gameObject).onClick, continueButtons, nameof(ContinueVideoButton.NoThanks));
            Set(continueWindow, "bestScoreField", Txt("BestScore", continueWindow.transform), "currentScoreField", Txt("CurrentScore", continueWindow.transform),
                "baseColorImages", new[] { video.GetComponent<Image>() });

            BuildResultWindow();

            var customization = Window<WindowCustomization>("Customization");
            var items = Go("Items", customization.transform);
            // Reads prefabs that BuildUiPrefabs must already have made; a missing key would throw
            // KeyNotFoundException.
            Set(customization, "itemButtonPrefab", prefabs["Prefabs/CustomizationItemButton"].GetComponent<CustomizationItemButton>(), "itemsParent", items.transform,
                "giftButton", GiftButton(customization.transform));
            CloseButton(customization);

            // Shop and Settings use the plain WindowFade component, not a window type of their
            // own.
            var shop = Window<WindowFade>("InGameShop");
            Add<CurrencyVideoPackButton>(Img("CurrencyVideoPack", shop.transform).gameObject);
            CloseButton(shop);

            var avatars = Window<WindowAvatars>("Avatars");
            Set(avatars, "avatarButtonPrefab", prefabs["Prefabs/AvatarButton"].GetComponent<AvatarButton>(), "buttonsParent", Go("Buttons", avatars.transform).transform);
            CloseButton(avatars);

            var settings = Window<WindowFade>("Settings");
            facebookLogIn = Add<Button>(Img("FacebookLogInButton", settings.transform).gameObject);
            facebookLogOut = Add<Button>(Img("FacebookLogOutButton", settings.transform).gameObject);
            var avatarEdit = Img("AvatarEditButton", settings.transform).gameObject;
            Host.Wire(Add<Button>(avatarEdit).onClick, Add<AvatarEditButton>(avatarEdit), nameof(AvatarEditButton.OpenAvatarsWindow));
            var slider = Go("VolumeSlider", settings.transform);
            Add<SliderGradientHelper>(slider);
            // The Fill image's RectTransform becomes the slider's fill rect, and its value starts
            // at 1.
            Set(slider.GetComponent<Slider>(), "m_FillRect", Img("Fill", slider.transform).rectTransform, "m_Value", 1f);
            CloseButton(settings);

            // Two leaderboard windows are built the same way, one per name.
            Leaderboards("Leaderboards");
            Leaderboards("InGameLeaderboards");

            // AsyncLoader and CameraFlash are both AsyncLoaderWindow prefabs; only AsyncLoader
            // gets a spinner, and only CameraFlash gets a hideAfter of 0.2.
            Add<CircleLoadingIndicator>(Img("Spinner", Window<AsyncLoaderWindow>("AsyncLoader").transform).gameObject);
            Set(Window<AsyncLoaderWindow>("CameraFlash"), "hideAfter", 0.2f);
        }

        /// <summary>
        /// Builds the Result window's scores, restart, share, rank and banner row, then hands the
        /// score texts and the AddCurrencyAnimation prefab to WindowResult.
        /// </summary>
        private static void BuildResultWindow()
        {
            var result = Window<WindowResult>("Result");
            var current = Txt("CurrentScore", result.transform, "", 540, 1300);
            var best = Txt("BestScore", result.transform, "", 540, 1150);
            // The score texts get TextColorizedOnShare, while the restart and share buttons get
            // ElementHidingOnShare.
            Add<TextColorizedOnShare>(current.gameObject);
            Add<TextColorizedOnShare>(best.gameObject);
            Add<ElementHidingOnShare>(RestartButton(result.transform, false));
            Add<RestartOnTouch>(Img("TapToRestart", result.transform).gameObject);
            var share = Img("ShareButton", result.transform).gameObject;
            Add<ElementHidingOnShare>(share);
            Host.Wire(Add<Button>(share).onClick, Add<ShareButton>(share), nameof(ShareButton.Share));
            Opening("RankButton", result.transform, WindowType.InGameLeaderboards);

            var banners = Go("Banners", result.transform);
            var currencyVideo = Img("CurrencyVideoButton", banners.transform).gameObject;
            var currencyAdButton = Add<CurrencyAdButton>(currencyVideo);
            Host.Wire(Add<Button>(currencyVideo).onClick, currencyAdButton, nameof(CurrencyAdButton.OnClick));
            // The currency video button starts inactive; ResultBannersContainer receives both it
            // and the cross-promo banner.
            currencyVideo.SetActive(false);
            var promo = Img("CrossPromoBanner", banners.transform).gameObject;
            var promoButton = Add<ResultCrossPromoButton>(promo, "promoButton", Add<Button>(promo));
            Add<ResultBannersContainer>(banners, "currencyAdButton", currencyAdButton, "resultCrossPromoButton", promoButton);
            Add<AdvancedPlayerButtons>(Go("AdvancedButtons", result.transform), "buttonPrefab", prefabs["Prefabs/URLButton"].GetComponent<URLButton>());

            // resultScreenColorTexts lists the same two Text objects that the score fields
            // receive.
            Set(result, "currentScoreField", current, "bestScoreField", best, "resultScreenColorTexts", new[] { current, best },
                "currencyAdControllerPrefab", prefabs["Prefabs/AddCurrencyAnimation"].GetComponent<AddCurrencyAnimation>());
        }

        /// <summary>
        /// The customize button at (900, 600) opens Customization and carries the timer, mark,
        /// brush and gift objects given to RetentionButtonController.
        /// </summary>
        private static GameObject CustomizeButton(Transform parent)
        {
            var customize = Img("CustomizeButton", parent, 900, 600).gameObject;
            Host.Wire(Add<Button>(customize).onClick, Add<WindowOpeningButton>(customize, "type", WindowType.Customization), nameof(WindowOpeningButton.OpenWindow));
            var timer = Go("RetentionTimer", customize.transform);
            Txt("RetentionTime", timer.transform);
            Add<CustomizationAvailableMark>(Img("AvailableMark", customize.transform).gameObject);
            Add<RetentionButtonController>(customize, "retentionTimer", timer, "customizationButton", customize,
                "brushIcon", Img("BrushIcon", customize.transform).gameObject, "buttonAnimator", Add<Animator>(customize),
                "gitfIcon", Img("GiftIcon", customize.transform).gameObject);
            return customize;
        }

        /// <summary>
        /// Its CanvasGroup starts at alpha 0, so Program's screen print treats the button and its
        /// children as faded. FindClickable checks only blocksRaycasts, so a zero alpha alone does
        /// not stop a click.
        /// </summary>
        private static GameObject CrossPromoButton(Transform parent)
        {
            var promo = Img("CrossPromoButton", parent, 180, 600).gameObject;
            var group = Add<CanvasGroup>(promo);
            group.alpha = 0f;
            var fade = Add<FadeInOutCanvasGroup>(promo, "canvasGroup", group, "animator", Add<Animator>(promo), "showDuration", 0.3f);
            var controller = Add<CrossPromoController>(promo, "crossPromoCanvasGroup", fade, "crossPromoImage", Img("PromoImage", promo.transform),
                "crossPromoBackground", promo.GetComponent<Image>(), "redBackground", Resources.Load<Sprite>("Sprites/PromoRed"),
                "blackBackground", Resources.Load<Sprite>("Sprites/PromoBlack"));
            Host.Wire(Add<Button>(promo).onClick, controller, nameof(CrossPromoController.PromoButtonClick));
            return promo;
        }

        /// <summary>
        /// The gift button at (540, 300) uses the same AddCurrencyAnimation prefab as the Result
        /// window; its own Image is passed as buttonImage.
        /// </summary>
        private static GiftButtonController GiftButton(Transform parent)
        {
            var gift = Img("GiftButton", parent, 540, 300);
            var cash = Go("CashBonus", gift.transform);
            var controller = Add<GiftButtonController>(gift.gameObject, "readyColor", new Color(0.3f, 0.8f, 0.3f), "pendingColor", new Color(0.5f, 0.5f, 0.5f),
                "giftbuttonAnimator", Add<Animator>(gift.gameObject), "giftImage", Img("GiftImage", gift.transform),
                "infoText", Txt("GiftInfo", gift.transform), "timerText", Txt("GiftTimer", gift.transform),
                "cashBonusText", Txt("CashBonusValue", cash.transform), "buttonImage", gift, "cashBonusContainer", cash,
                "addCurrencyAnim", prefabs["Prefabs/AddCurrencyAnimation"].GetComponent<AddCurrencyAnimation>(),
                "itemRecieveAnim", prefabs["Prefabs/ItemRecieveAnimation"].GetComponent<ItemRecieveAnimation>());
            Host.Wire(Add<Button>(gift.gameObject).onClick, controller, nameof(GiftButtonController.OnClick));
            return controller;
        }

        /// <summary>
        /// type names both the prefab path under Windows/ and the object, for example
        /// "Windows/InGameLeaderboards".
        /// </summary>
        private static void Leaderboards(string type)
        {
            var window = Window<WindowLeaderboards>(type);
            Set(window, "gameNameText", Txt("GameName", window.transform), "bestScoreText", Txt("BoardBestScore", window.transform));
            Add<LeaderboardSwipeListener>(window.gameObject, "minWidthPercentToSwipe", 0.3f, "minWidthPercentToMove", 0.05f);
            var next = Img("NextButton", window.transform).gameObject;
            Host.Wire(Add<Button>(next).onClick, Add<NextLeaderboardButton>(next), nameof(NextLeaderboardButton.OnClick));
            var previous = Img("PreviousButton", window.transform).gameObject;
            Host.Wire(Add<Button>(previous).onClick, Add<PreviousLeaderboardButton>(previous), nameof(PreviousLeaderboardButton.OnClick));
            CloseButton(window);
        }

        /// <summary>
        /// inPause is true for the Pause window's button and false for the Result window's.
        /// </summary>
        private static GameObject RestartButton(Transform parent, bool inPause)
        {
            var restart = Img("RestartButton", parent, 540, 500).gameObject;
            Host.Wire(Add<Button>(restart).onClick, Add<RestartGameButton>(restart, "inPause", inPause), nameof(RestartGameButton.Retry));
            return restart;
        }

        /// <summary>
        /// Opening passes no coordinates, so every such button takes Img's default spot at the
        /// screen centre.
        /// </summary>
        private static void Opening(string name, Transform parent, WindowType type)
        {
            var button = Img(name, parent).gameObject;
            Host.Wire(Add<Button>(button).onClick, Add<WindowOpeningButton>(button, "type", type), nameof(WindowOpeningButton.OpenWindow));
        }

        /// <summary>
        /// The close button calls Hide on the window it belongs to.
        /// </summary>
        private static void CloseButton(Window window)
        {
            Host.Wire(Add<Button>(Img("CloseButton", window.transform).gameObject).onClick, window, nameof(H.Framework.Windows.Window.Hide));
        }

        /// <summary>
        /// Each window gets a Canvas, a CanvasGroup and then T, and its object is named after type:
        /// "Windows/Pause" yields "Pause". Program prints that name with "(Clone)" stripped and
        /// skips a window whose CanvasGroup alpha is 0.01 or less.
        /// </summary>
        private static T Window<T>(string type) where T : Window
        {
            var window = Prefab("Windows/" + type);
            Add<Canvas>(window);
            Add<CanvasGroup>(window);
            return Add<T>(window);
        }

        // ---- building blocks ----

        private static GameObject Go(string name, Transform parent = null)
        {
            // worldPositionStays false keeps the new object's default local transform relative to
            // the parent.
            var go = new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }

            return go;
        }

        /// <summary>
        /// Persistent objects are made only in BuildStartup.
        /// </summary>
        private static GameObject Persistent(string name)
        {
            var go = Go(name);
            go.AddComponent<DontDestroyOnLoad>();
            return go;
        }

        /// <summary>
        /// The object name is the text after the last '/', so "Particles/Score" gives "Score"; with
        /// no '/' LastIndexOf returns −1 and the whole path is used. A repeated path replaces the
        /// dictionary entry, leaving the earlier object under the holder.
        /// </summary>
        private static GameObject Prefab(string path)
        {
            var go = Go(path.Substring(path.LastIndexOf('/') + 1), holder);
            prefabs[path] = go;
            return go;
        }

        /// <summary>
        /// The position is set in world space in screen pixels; the default (540, 960) is the
        /// middle of the 1080x1920 screen.
        /// </summary>
        private static Image Img(string name, Transform parent, float x = 540, float y = 960)
        {
            var image = Go(name, parent).AddComponent<Image>();
            image.transform.position = new Vector3(x, y, 0);
            return image;
        }

        /// <summary>
        /// Works like Img but adds a Text whose content defaults to empty, and PrintScreen skips
        /// empty Texts.
        /// </summary>
        private static Text Txt(string name, Transform parent, string text = "", float x = 540, float y = 960)
        {
            var label = Go(name, parent).AddComponent<Text>();
            label.text = text;
            label.transform.position = new Vector3(x, y, 0);
            return label;
        }

        /// <summary>
        /// Loads the material from Materials/ and overwrites its two colour properties before
        /// returning it.
        /// </summary>
        private static Material Material(string name, Color color1, Color color2)
        {
            var material = Resources.Load<Material>("Materials/" + name);
            material.SetColor("_Color1", color1);
            material.SetColor("_Color2", color2);
            return material;
        }

        /// <summary>
        /// Keeps the given order, so Sprites("Pipe_Green", "Pipe_Red") puts green at index 0.
        /// </summary>
        private static List<Sprite> Sprites(params string[] names) => names.Select(name => Resources.Load<Sprite>("Sprites/" + name)).ToList();

        /// <summary>
        /// Reuses an existing component of type T if the object has one, so fields land on that
        /// component instead of a second copy.
        /// </summary>
        private static T Add<T>(GameObject go, params object[] fields) where T : Component
        {
            var component = go.GetComponent<T>() ?? go.AddComponent<T>();
            return Set(component, fields);
        }

        /// <summary>Sets serialised fields as the inspector does: name, value, name, value...</summary>
        private static T Set<T>(T target, params object[] fields)
        {
            // Walks the array two at a time, so Add<Coin>(coin, "lifeTime", 4f, "coinCollider", c)
            // makes two Host.Set calls. An odd-length array throws IndexOutOfRangeException at the
            // last name, and a name that is not a string throws InvalidCastException.
            for (var i = 0; i < fields.Length; i += 2)
            {
                Host.Set(target, (string)fields[i], fields[i + 1]);
            }

            return target;
        }
    }
}
