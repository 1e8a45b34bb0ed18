using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Utils;
using Utils.Controllers;
using Xunit;
using ZalroVel;
using ZalroVel.Data;
using ZalroVel.Managers;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// A fresh start of the game for each test: no objects, the game's static state as at launch,
    /// an empty save folder, and what the stand-ins print kept in Output. Scenes are built by the
    /// host's builder, and driven in frames as the host drives them.
    /// </summary>
    public abstract class World : IDisposable
    {
        private readonly StringWriter output = new StringWriter();
        private readonly string folder = Directory.CreateTempSubdirectory().FullName;

        /// <summary>The game's static state as it is at launch.</summary>
        private static readonly Dictionary<FieldInfo, object> launch = new[] { typeof(Utils.Game), typeof(Highscores), typeof(Dialog), typeof(MainMenuManagerScript), typeof(AudioManager) }
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.NonPublic)).Where(f => !f.IsLiteral).ToDictionary(f => f, f => f.GetValue(null));

        static World() => Scenes.Register();

        protected World()
        {
            foreach (var gameObject in Object.FindObjectsOfType<GameObject>())
                Object.Destroy(gameObject);

            Relaunch();
            Advertisement.result = ShowResult.Finished;
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
            Console.SetOut(output);
        }

        protected string Output => output.ToString();

        protected static SaveGameData Save => Utils.Game.GetSaveGameData<SaveGameData>();

        protected string SaveFile => File.ReadAllText(Path.Combine(folder, "SaveGame.json"));

        /// <summary>Loads the scene, through the intro for its lasting dialog UI, and starts it.</summary>
        protected static void Load(string scene)
        {
            foreach (var name in Object.FindObjectsOfType<DialogUIControllerScript>().Any() ? new[] { scene } : new[] { "IntroScene", scene })
            {
                SceneManager.LoadScene(name);
                Frame(0f);
                Frame(0f);
            }
        }

        /// <summary>Drops what the game keeps in memory, as quitting and starting again does.</summary>
        protected static void Relaunch()
        {
            foreach (var (field, value) in launch)
            {
                (value as IList)?.Clear();
                field.SetValue(null, value);
            }
        }

        protected static void Frame(float deltaTime = 0.1f, params KeyCode[] keys) => EngineLoop.Frame(deltaTime, keys);

        /// <summary>Frames in real time until the condition holds, for answers over HTTP.</summary>
        protected static void Until(Func<bool> condition)
        {
            for (var i = 0; i < 500 && !condition(); i++)
            {
                Thread.Sleep(10);
                Frame(0.01f);
            }

            Assert.True(condition());
        }

        protected static T Find<T>(int index = 0) where T : Object => Object.FindObjectsOfType<T>()[index];

        protected static T Named<T>(string name, int index = 0) where T : Component => Object.FindObjectsOfType<T>().Where(c => c.gameObject.name == name).ElementAt(index);

        protected static string Text(string name, int index = 0) => Named<Text>(name, index).text;

        /// <summary>Clicks the shown dialog's button and lets a frame pass.</summary>
        protected static void Answer(int button)
        {
            Find<DialogButtonControllerScript>(button).Click();
            Frame();
        }

        protected static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        public void Dispose()
        {
            Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", null);
            Directory.Delete(folder, true);
        }
    }
}
