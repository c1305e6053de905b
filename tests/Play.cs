using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using ValsaTia;
using Xunit;

// The stand-in's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Plays the example's scenes on the stand-in as a player would, and reads what was printed.
    /// From the builder in the middle, each spawner is half a second's walk away: the tomato
    /// right (D), the lettuce left (A), the blue cheese up (W) and the top bun down (S).
    /// </summary>
    public abstract class Play : IDisposable
    {
        private readonly TextWriter _console = Console.Out;
        private readonly StringWriter _printed = new StringWriter();

        protected Play()
        {
            Console.SetOut(this._printed);
            Scenes.Register();
        }

        public void Dispose() => Console.SetOut(this._console);

        /// <summary>
        /// The scene loads at the end of one frame, and its objects start in the next.
        /// </summary>
        protected static void Load(string scene)
        {
            SceneManager.LoadScene(scene);
            Program.Run(0);
            Program.Run(0);
        }

        /// <summary>
        /// What was printed since the last call.
        /// </summary>
        protected string Printed()
        {
            string printed = this._printed.ToString();
            this._printed.GetStringBuilder().Clear();
            return printed;
        }

        /// <summary>
        /// Presses the key for one frame and returns what that printed.
        /// </summary>
        protected string Press(KeyCode key)
        {
            this.Printed();
            Program.Run(0, key);
            return this.Printed();
        }

        /// <summary>
        /// Walks from the builder to a station, presses J there and walks back.
        /// </summary>
        protected static void Visit(KeyCode way, float seconds = 0.5f)
        {
            Program.Run(seconds, way);
            Program.Run(0, KeyCode.J);
            Program.Run(seconds, way == KeyCode.D ? KeyCode.A : way == KeyCode.A ? KeyCode.D : way == KeyCode.W ? KeyCode.S : KeyCode.W);
        }

        /// <summary>
        /// The spawners' search takes a second of the clock.
        /// </summary>
        protected static void WaitForSpawners()
        {
            Thread.Sleep(1100);
            Program.Run(0);
        }

        /// <summary>
        /// Fetches the ingredient of the spawner that way and places it at the builder.
        /// </summary>
        protected static void Place(KeyCode way)
        {
            Visit(way);
            Program.Run(0, KeyCode.J);
        }

        /// <summary>
        /// Tomato, lettuce, blue cheese and the top bun, each placed at the builder.
        /// </summary>
        protected static void BuildBurger()
        {
            foreach (KeyCode way in new[] { KeyCode.D, KeyCode.A, KeyCode.W, KeyCode.S })
                Place(way);
        }

        protected static T Find<T>(string name) => Engine.Objects.First(o => o.name == name).GetComponent<T>();

        protected static object Private(object target, string field)
            => target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

        protected static IngredientHandler Cook => Find<IngredientHandler>("Cook");
        protected static Ingredient Hand => (Ingredient)Private(Cook, "_ingredient");
        protected static Burger HeldBurger => (Burger)Private(Cook, "_burger");
        protected static Burger BuilderBurger => (Burger)Private(Find<BurgerBuilder>("Burger Builder"), "_burger");

        protected static IngredientDefinition Definition(string spawner)
            => ((GameIngredients)Private(Find<IngredientSpawner>(spawner + " Spawner"), "_ingredients")).Ingredients[0];
    }
}
