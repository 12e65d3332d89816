using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is one static world.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a reset engine with the example's scene list.
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        Engine.Reset();
        Scenes.Register();
    }

    public void Dispose() => Engine.Reset();

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Frames(1);
    }

    protected static void Frames(int count, float deltaTime = 0.02f)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame(deltaTime);
        }
    }

    /// <summary>
    /// Single throws unless exactly one object of the type exists, inactive ones included.
    /// </summary>
    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>(true).Single();

    protected static GameObject Player() => GameObject.FindGameObjectWithTag("Player");

    protected static string Text(string name) => GameObject.Find(name).GetComponent<UnityEngine.UI.Text>().text;

    protected static string ActiveScene => SceneManager.GetActiveScene().name;
}
