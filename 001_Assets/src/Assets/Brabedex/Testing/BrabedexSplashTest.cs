/*
 * A test fixture that starts from the main startup scene rather than the scene chosen by the base
 * class. It looks up the splash view and the startup object as soon as initialisation begins. It
 * then waits for the main scene to load before it runs the base initialisation. Subclasses
 * therefore see `Scene` set to the main scene, and the splash and startup references come from the
 * startup scene.
 */
using Assets.Brabedex.Scripts.Constants;
using Brabedex.Scripts.Splash;
using Brabedex.Scripts.WorkspaceParts;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Brabedex.Testing
{
    public class BrabedexSplashTest : BrabedexTest
    {
        protected SplashView Splash { get; private set; }

        protected Startup Startup { get; private set; }

        /// <summary>
        /// `SceneName` is assigned after `base.Awake()`, so it replaces any value the base sets
        /// there.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            SceneName = BrabedexConstants.MainStartupScene;
        }

        /// <summary>
        /// Loads of any other scene are ignored. On the main scene the handler removes itself
        /// first, so the base initialisation runs once.
        /// </summary>
        private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            if (scene.name == BrabedexConstants.MainScene)
            {
                SceneManager.sceneLoaded -= OnSceneLoaded;
                Scene = scene;
                base.Initialize();
            }
        }

        /// <summary>
        /// The base `Initialize` is not called here. It is deferred to `OnSceneLoaded`, and the
        /// subscription happens before the object lookups.
        /// </summary>
        protected override void Initialize()
        {
            SceneManager.sceneLoaded += OnSceneLoaded;
            Splash = Object.FindObjectOfType<SplashView>();
            Startup = Object.FindObjectOfType<Startup>();
        }
    }
}
