/*
 * Tests the vessel's in-game behaviours with Unity objects built in a UiScene: picking up and
 * storing resources, the bounce and message when the hold is full, the magnet trigger, the vessel
 * views and their colour, and the visuals tied to speed and extraction effects. Each test opens
 * its scene in a using block so it is disposed when the test ends. Components and their fields are
 * always set before the object is activated. Each test then acts through messages, artifacts or
 * effects, and advances time with UiScene.Run before it asserts. The helpers Vessel, Resource and
 * Touch hold the shared pickup setup.
 */
using System.Collections.Generic;
using DrasaRa.Bathyscapher.Model.Gaming;
using DrasaRa.Bathyscapher.Model.Gaming.Details;
using DrasaRa.Bathyscapher.Model.Gaming.Effects;
using DrasaRa.Bathyscapher.Model.Gaming.Storaging;
using DrasaRa.Bathyscapher.Model.Tutorial;
using DrasaRa.Bathyscapher.Presentation.Game.Bathyscaphes;
using DrasaRa.Bathyscapher.Presentation.Game.Bathyscaphes.Effects;
using DrasaRa.Bathyscapher.Presentation.Game.Oceans.Decoration;
using DrasaRa.Bathyscapher.Views.FX;
using SimpleJSON;
using Spine.Unity;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Bathyscapher.Tests
{
    /// <summary>
    /// Because the class is in the xUnit collection "Billing", its tests run one after another with
    /// any other class in that collection, not in parallel.
    /// </summary>
    [Collection("Billing")]
    public class VesselTests
    {
        /// <summary>
        /// Pairs a bare vessel object with the hold storage of the scene's bathyscaphe module; each
        /// test adds the components it needs before activating the vessel.
        /// </summary>
        private static (GameObject vessel, ResourceStorage storage) Vessel(UiScene scene) =>
            (UiScene.Make("Vessel"), scene.Gaming.State.BathyscapheModule.ResourceStorage);

        /// <summary>
        /// Builds a pickup carrying one resource id and amount; the collider is what Touch hands to
        /// the vessel's trigger handler.
        /// </summary>
        private static BasicResourceBehaviour Resource(int id, double amount)
        {
            var go = UiScene.Make("Resource");
            go.AddComponent<BoxCollider2D>();
            go.AddComponent<ResourceSwiming>();
            // The behaviour's softRewardSign field is pointed at a child "Coin" object.
            var resource = UiScene.Add<BasicResourceBehaviour>(go, "softRewardSign", UiScene.Make("Coin", go.transform));
            resource.ResourcePack = new Dictionary<int, ResourceAmount> { [id] = amount };
            // Activated only after the pack and fields are set.
            go.SetActive(true);
            return resource;
        }

        /// <summary>
        /// Calls the trigger handler by message rather than waiting for physics, then runs 0.3
        /// seconds so that delayed handling can finish; a destroyed pickup then compares equal to
        /// null through Unity's equality.
        /// </summary>
        private static void Touch(GameObject vessel, BasicResourceBehaviour resource)
        {
            vessel.SendMessage("OnTriggerEnter2D", resource.GetComponent<Collider2D>());
            UiScene.Run(0.3f);
        }

        [Fact]
        public void TouchedResourceIsStoredUnlessTheTutorialMustAnnounceItOrTheHoldIsFullOrThePaywallIsOn()
        {
            using var scene = new UiScene();
            var (vessel, storage) = Vessel(scene);
            vessel.AddComponent<ItemsCollector>();
            vessel.SetActive(true);

            scene.Gaming.State.EffectProcessor.CreateEffect(8, 1f, 60f, NotificationSpace.InGame); // a soft reward per pack
            // Lets the new effect take hold before the first pickup.
            UiScene.Run(0.05f);
            var resource = Resource(1, 60);
            Touch(vessel, resource);
            Assert.InRange((double)storage.GetResourceAmount(1), 60, 61);
            // A stored pickup is destroyed, and the active effect credits soft currency.
            Assert.True(resource == null);
            Assert.True((double)scene.Game.ShopingManager.CurrentSoftCurrency > 0);

            // 60 plus 50 fills the hold, so the next 5-unit pack is refused and stays alive.
            Touch(vessel, Resource(1, 50));
            Assert.True(storage.IsFull);
            var left = Resource(1, 5);
            Touch(vessel, left);
            Assert.False(left == null);

            // The TutorialManager is bound from an empty JSON object before the second collector
            // is created, so that collector has a tutorial to announce pickups to.
            scene.Container.Bind<TutorialManager>().FromInstance(new TutorialManager(JSON.Parse("{}"), null));
            var tutorialVessel = UiScene.Make("Tutorial");
            var announcer = tutorialVessel.AddComponent<ItemsCollector>();
            tutorialVessel.SetActive(true);
            int announced = 0;
            announcer.OnResourceIsTaken.Subscribe(_ => announced++);
            // Frees 50 units so that space is not the reason for a refusal; the pickup is
            // announced exactly once and the amount stays near 50, so the announced pack is not
            // stored.
            storage.TakeoutResource(1, 50f);
            Touch(tutorialVessel, Resource(1, 5));
            Assert.Equal(1, announced);
            Assert.InRange((double)storage.GetResourceAmount(1), 49, 51);

            // Even with free space, an enabled paywall leaves the pack alive and the amount
            // unchanged.
            scene.Gaming.State.PaywallManager.CurrentPaywall.Enable();
            var blocked = Resource(1, 5);
            Touch(vessel, blocked);
            Assert.False(blocked == null);
            Assert.InRange((double)storage.GetResourceAmount(1), 49, 51);
        }

        [Fact]
        public void ResourceTouchingAFullHoldBouncesAndTheFullMessageShowsForASecond()
        {
            using var scene = new UiScene();
            var (vessel, storage) = Vessel(scene);
            // A hold holding 100 refuses every further pack.
            storage.AddResourcePack(new Dictionary<int, ResourceAmount> { [1] = 100 });
            var messageGo = UiScene.Make("FullMessage", vessel.transform);
            messageGo.AddComponent<CanvasGroup>();
            var message = UiScene.Add<FullStorageMessageController>(messageGo, "animatedTransform", messageGo.transform);
            var material = new Material(Shader.Find("Hold"));
            // UiScene.Add takes the component's fields as name and value pairs.
            UiScene.Add<RepellerResourcesController>(vessel, "bathyscapheHoldMaterial", material, "hold", UiScene.Make("Hold", vessel.transform),
                "normalColor", Color.white, "redColor", Color.red, "fullMessage", message);
            vessel.SetActive(true);
            messageGo.SetActive(true);
            var resource = Resource(1, 5);
            resource.transform.position = new Vector3(0, 1, 0);
            // A downward velocity sends the pickup toward the vessel, so a bounce shows as a rise
            // above its starting height of 1.
            UiScene.Set(resource.Swiming, "velocity", new Vector3(0, -1, 0));

            // No time is run here, so the immediate reaction is checked: the hold's _Paint turns
            // red and the message is shown.
            vessel.SendMessage("OnTriggerEnter2D", resource.GetComponent<Collider2D>());
            Assert.Equal(Color.red, material.GetColor("_Paint"));
            Assert.True(messageGo.activeSelf);
            // After half a second the paint is white again and the pickup has risen above y = 1.
            UiScene.Run(0.5f);
            Assert.Equal(Color.white, material.GetColor("_Paint"));
            Assert.True(resource.transform.position.y > 1);
            // By 1.5 seconds in total the message has hidden itself.
            UiScene.Run(1f);
            Assert.False(messageGo.activeSelf);
        }

        [Fact]
        public void MagnetTriggerAndParticlesFollowTheMagnetEffect()
        {
            using var scene = new UiScene();
            var magnet = UiScene.Make("Magnet");
            var collider = magnet.AddComponent<BoxCollider2D>();
            var particles = magnet.AddComponent<ParticleSystem>();
            UiScene.Add<MagnetColliderController>(magnet, "collider", collider);
            UiScene.Add<MagnetVisualController>(magnet, "particle", particles);
            magnet.SetActive(true);
            // With no magnet effect active the trigger stays off; its size is set to 540 by 1920.
            UiScene.Run(0.1f);
            Assert.False(collider.enabled);
            Assert.Equal(new Vector2(540, 1920), collider.size);

            // Artifact 3 turns on both the trigger and the particles.
            var artifact = scene.Gaming.State.ArtifactProcessor.Activate(3);
            UiScene.Run(0.1f);
            Assert.True(collider.enabled && particles.isPlaying);

            // An offline tick equal to the artifact's base time runs the effect out, so both turn
            // off.
            scene.Gaming.OfflineTick(artifact.baseData.time);
            UiScene.Run(0.1f);
            Assert.False(collider.enabled || particles.isPlaying);
        }

        [Fact]
        public void VesselViewsFollowInstallsHoldTheLoaderAndTakeTheirColour()
        {
            using var scene = new UiScene();
            var loaderView = scene.LoaderView;
            var module = scene.Gaming.State.BathyscapheModule;
            // The player starts inactive so that its root field is set before it first runs.
            var player = new GameObject("Player", typeof(RectTransform));
            player.SetActive(false);
            UiScene.Add<PlayerBathyscapheController>(player, "root", player.GetComponent<RectTransform>());
            player.SetActive(true);
            // The loader shows shortly after activation and is gone by 0.35 seconds, when the
            // built view has two parts.
            UiScene.Run(0.05f);
            Assert.True(loaderView.activeSelf);
            UiScene.Run(0.3f);
            Assert.False(loaderView.activeSelf);
            var view = player.transform.GetChild(0);
            Assert.Equal(2, view.childCount);

            // Installing detail 3 sets the first part's scale to (0, 0, 1), which then grows to
            // full size within half a second.
            var engine = new Detail(scene.Game.GameConfiguration.data.details.GetById(3));
            module.Bathyscaphe.InstallDetail(engine);
            Assert.Equal(Vector3.forward, view.GetChild(0).localScale);
            UiScene.Run(0.5f);
            Assert.Equal(Vector3.one, view.GetChild(0).localScale);

            var preview = UiScene.Make("Preview");
            var tint = preview.AddComponent<Image>();
            var colorizer = UiScene.Add<BathyscapheColorizer>(preview, "graphics", new List<Graphic> { tint });
            var indicator = UiScene.Make("Indicator");
            var controller = UiScene.Add<PreviewBathyscapheController>(preview, "root", player.GetComponent<RectTransform>(), "colorizer", colorizer,
                "loader", UiScene.Add<BathyscapheLoader>(indicator, "indicator", indicator));
            preview.SetActive(true);
            // The colorizer tints white for the module's bathyscaphe, black for configured
            // bathyscaphe 2, and fully transparent white when there is none.
            controller.SetBathyscaphe(module.Bathyscaphe);
            Assert.Equal(Color.white, tint.color);
            controller.SetBathyscaphe(new Bathyscaphe(scene.Game.GameConfiguration.data.bathyscaphes.GetById(2), scene.Game.GameConfiguration.data.details));
            Assert.Equal(Color.black, tint.color);
            controller.SetBathyscaphe(null);
            Assert.Equal(new Color(1, 1, 1, 0), tint.color);
        }

        [Fact]
        public void EffectVisualsFollowSpeedAndExtractionEffects()
        {
            using var scene = new UiScene();
            var glitch = UiScene.Make("Glitch").AddComponent<AnalogGlitch>();
            var fx = UiScene.Make("Fx");
            UiScene.Add<BoostGlitchEffects>(fx, "analogGlitch", glitch);
            var engine = UiScene.Make("Engine");
            engine.AddComponent<SkeletonGraphic>().startingAnimation = "move";
            engine.AddComponent<EngineSpineEffectController>();
            var harvester = UiScene.Make("Harvester");
            harvester.AddComponent<SkeletonGraphic>().startingAnimation = "dig";
            harvester.AddComponent<HarvesterSpineEffectController>();
            var dotGo = UiScene.Make("Dot");
            var factor = UiScene.Make("Factor").AddComponent<Text>();
            var slider = UiScene.Make("Slider").AddComponent<Slider>();
            UiScene.Add<ExtractEffectDotController>(dotGo, "sliders", new[] { slider }, "root", UiScene.Make("Root"), "point", UiScene.Make("Point"),
                "smallPoint", UiScene.Make("Small"), "whiteCircle", UiScene.Make("Circle"), "glows", new List<GameObject>(),
                "factorText", factor, "text", UiScene.Make("Text").AddComponent<Text>(), "position", fx.transform);
            foreach (var go in new[] { fx, engine, harvester, dotGo })
                go.SetActive(true);
            UiScene.Run(0.1f);
            // The dot stays hidden while no extraction effect is active.
            Assert.False(dotGo.activeSelf);

            // Artifact 1 turns on the glitch with jitter above 0.5 and doubles the engine
            // animation's time scale.
            scene.Gaming.State.ArtifactProcessor.Activate(1);
            UiScene.Run(0.2f);
            Assert.True(glitch.enabled && glitch.scanLineJitter > 0.5f);
            Assert.Equal(2f, engine.GetComponent<SkeletonGraphic>().AnimationState.Tracks[0].TimeScale);
            // After another second the glitch is off again.
            UiScene.Run(1f);
            Assert.False(glitch.enabled);

            // Artifact 2 shows the dot with factor "x2" and does not change the harvester
            // animation's speed; after half a second the slider sits just under 300.
            scene.Gaming.State.ArtifactProcessor.Activate(2);
            UiScene.Run(0.5f);
            Assert.Equal(1f, harvester.GetComponent<SkeletonGraphic>().AnimationState.Tracks[0].TimeScale);
            Assert.True(dotGo.activeSelf);
            Assert.Equal("x2", factor.text);
            Assert.InRange(slider.value, 298f, 300f);

            // An offline tick of 300 ends the extraction effect and hides the dot; by then the
            // engine speed has also returned to 1.
            scene.Gaming.OfflineTick(300f);
            UiScene.Run(0.5f);
            Assert.False(dotGo.activeSelf);
            Assert.Equal(1f, engine.GetComponent<SkeletonGraphic>().AnimationState.Tracks[0].TimeScale);
        }
    }
}
