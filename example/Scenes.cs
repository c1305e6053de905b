using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using ValsaTia;

namespace Example
{
    /// <summary>
    /// Builds each scene in code, the way Unity loads it from its scene file: objects, components
    /// and serialized fields, with blank placeholder sprites and silent clips.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// What the running scene's button does when clicked; null where there is none.
        /// </summary>
        public static Action Button;

        private static readonly Vector2 Box = new Vector2(0.5f, 0.5f);

        private static readonly (string Name, Color Color)[] Palette =
        {
            ("red", new Color(1, 0, 0)), ("green", new Color(0, 1, 0)), ("blue", new Color(0, 0, 1)),
            ("brown", new Color(0.8f, 0.5f, 0.2f)), ("white", new Color(1, 1, 1)),
        };

        public static string ColorName(Color color) => Array.Find(Palette, p => p.Color.Equals(color)).Name;

        public static void Register()
        {
            Add("Main Menu", () => Button = Menu("Play").LoadGamePlayScene);
            Add("Tutorial", () => Make<Tutorial>("Tutorial", 0, 0).gameObject.AddComponent<TextMeshProUGUI>().text = "W A S D walk; J takes, places and serves; K throws away");
            Add("Gameplay", Gameplay);
            Add("Game Over", () => Button = Menu("Main Menu").LoadMainMenuScene);
        }

        private static void Add(string name, Action build) => Engine.SetScene(name, () =>
        {
            Console.WriteLine($"Scene: {name}");
            Button = null;
            build();
        });

        private static SceneLoader Menu(string button)
        {
            Make<TextMeshProUGUI>(button + " Button", 0, 0).text = button;
            return Make<SceneLoader>("Scene Loader", 0, 0);
        }

        /// <summary>
        /// The cook starts at the builder in the middle. A spawner stands one unit away along each
        /// axis, the top bun's below, and an order behind each filling's. The boxes are half a unit,
        /// so that the cook touches one station at a time.
        /// </summary>
        private static void Gameplay()
        {
            Set(Make<SoundEffectsPlayer>("Sound Effects", 0, 0), ("_effects", new[] { "PutDown", "Bad", "PickUp", "OrderOutGood", "TimerCount", "IngredientReady" }.Select(n => new AudioClip { name = n }).ToArray()));
            Make<AudioSource>("Music", 0, 0).gameObject.AddComponent<MusicPlayer>();

            ColorDefinition[] colors = Palette.Take(4).Select(p => Asset<ColorDefinition>(p.Name, ("_color", p.Color))).ToArray();
            IngredientDefinition[] ingredients = new[] { "Tomato", "Lettuce", "Blue Cheese", "Top Bun" }
                .Select((name, i) => Asset<IngredientDefinition>(name, ("_color", colors[i]), ("_sprite", new Sprite { name = name }), ("_isTopBun", i == 3))).ToArray();
            GameColors gameColors = Asset<GameColors>("Game Colors", ("_colors", colors.Take(3).ToList()));

            GameObject ingredientPrefab = Engine.Prefab("Ingredient");
            Ingredient ingredient = Set(ingredientPrefab.AddComponent<Ingredient>(), ("_spriteRenderer", ingredientPrefab.AddComponent<SpriteRenderer>()));
            Transform burgerPrefab = Engine.Prefab("Burger").transform;
            Burger burger = Set(burgerPrefab.gameObject.AddComponent<Burger>(), ("_ingredientPrefab", ingredient),
                ("_stack", Place("Stack", 0, 0, burgerPrefab)), ("_stackOrigin", Place("Stack Origin", 0, 0, burgerPrefab)));

            GameObject cook = Place("Cook", 0, 0).gameObject;
            cook.AddComponent<Rigidbody2D>();
            cook.AddComponent<Collider2D>().size = Box;
            Set(cook.AddComponent<PlayerMovement>(), ("_animator", cook.AddComponent<Animator>()));
            Set(cook.AddComponent<IngredientHandler>(), ("_ingredientHoldPosition", Place("Ingredient Hold", -0.6f, 0.2f, cook.transform)),
                ("_burgerHoldPosition", Place("Burger Hold", -0.6f, -0.4f, cook.transform)));

            (int x, int y)[] ways = { (1, 0), (-1, 0), (0, 1), (0, -1) };
            for (int i = 0; i < ingredients.Length; i++)
            {
                IngredientSpawner spawner = Station<IngredientSpawner>(ingredients[i].name + " Spawner", ways[i].x, ways[i].y);
                Set(spawner, ("_ingredients", Asset<GameIngredients>(ingredients[i].name, ("_ingredients", new List<IngredientDefinition> { ingredients[i] }))),
                    ("_ingredientReadyAudioClip", "IngredientReady"), ("_timer", spawner.gameObject.AddComponent<CountdownTimer>()),
                    ("_ingredientPrefab", ingredient), ("_spawnPosition", Place("Spawn Position", 0, 0.4f, spawner.transform)));
            }

            BurgerBuilder builder = Station<BurgerBuilder>("Burger Builder", 0, 0);
            Set(builder, ("_burgerPrefab", burger), ("_burgerPosition", Place("Burger Position", 0, 0.3f, builder.transform)));

            for (int i = 0; i < 3; i++)
            {
                Order order = Station<Order>("Order " + (i + 1), 2 * ways[i].x, 2 * ways[i].y);
                ProgressBar bar = Make<ProgressBar>("Progress Bar", 0, 0.5f, order.transform);
                Set(bar, ("_fill", Place("Fill", 0, 0, bar.transform)));
                Set(order, ("_gameColors", gameColors), ("_timer", order.gameObject.AddComponent<CountdownTimer>()), ("_progressBar", bar),
                    ("_indicators", Enumerable.Range(0, 3).Select(j => Make<SpriteRenderer>("Indicator", j * 0.4f - 0.4f, 0, order.transform))
                        .Select(r => Set(r.gameObject.AddComponent<IngredientIndicator>(), ("_spriteRenderer", r))).ToList()));
            }

            TextMeshProUGUI label = Make<TextMeshProUGUI>("Score Label", -6, 4);
            Set(label.gameObject.AddComponent<Score>(), ("_label", label));
            Transform strikes = Place("Strikes", -6, 3);
            Set(strikes.gameObject.AddComponent<Strikes>(), ("_strikes", Enumerable.Range(1, 3).Select(i => Place("Strike " + i, i * 0.5f, 0, strikes).gameObject).ToList()));
        }

        private static Transform Place(string name, float x, float y, Transform parent = null)
        {
            var o = new GameObject(name);
            o.transform.SetParent(parent);
            o.transform.localPosition = new Vector3(x, y, 0);
            return o.transform;
        }

        private static T Make<T>(string name, float x, float y, Transform parent = null) where T : Component
            => Place(name, x, y, parent).gameObject.AddComponent<T>();

        /// <summary>
        /// A station with its trigger box, which the cook's box enters.
        /// </summary>
        private static T Station<T>(string name, float x, float y) where T : Component
        {
            T station = Make<T>(name, x, y);
            station.gameObject.AddComponent<Collider2D>().size = Box;
            return station;
        }

        private static T Asset<T>(string name, params (string, object)[] fields) where T : ScriptableObject, new()
            => Set(new T { name = name }, fields);

        /// <summary>
        /// Sets serialized fields, as the inspector does.
        /// </summary>
        public static T Set<T>(T target, params (string Name, object Value)[] fields)
        {
            foreach (var (name, value) in fields)
                target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
            return target;
        }
    }
}
