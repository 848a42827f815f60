/*
 * Builds the scenes for TacticalSpace and registers each factory with SceneSource under the
 * content folder, a backslash and the scene name, the same path PlayState builds. The menu holds a
 * hidden background, help text, two entries and a crosshair; Level1 holds the items and templates
 * PlayState looks up by name.
 */
using IceCream;
using IceCream.Components;
using IceCream.Modules;
using IceCream.SceneItems;
using Microsoft.Xna.Framework;
using TacticalSpacePC.Components;
using TacticalSpacePC.Modules;

namespace SceneHost
{
    /// <summary>
    /// The scenes TacticalSpace loads: the menu and one level, each seen by a camera centred on 0,0.
    /// </summary>
    public static class TacticalSpaceScenes
    {
        /// <summary>
        /// Centred on 0,0: x runs from -640 to 640 and y from -360 to 360, so the turret at x -600
        /// sits near the left edge and the target planet near the right.
        /// </summary>
        public static readonly Rectangle View = new Rectangle(-640, -360, 1280, 720);

        public static void Supply()
        {
            SceneSource.Supply(@"TacticalSpacePCContent\Menu", Menu);
            SceneSource.Supply(@"TacticalSpacePCContent\Level1", Level1);
        }

        private static IceScene Menu()
        {
            var background = Program.Item<Sprite>("Background", View.X, View.Y, View.Width, View.Height);
            background.Visible = false;
            return Program.Scene(View, background,
                Program.Item<TextItem>("Help", -100, -300, 0, 0),
                Program.Item<Sprite>("ExitEntry", -100, 80, 200, 40, new MenuElementComponent { ItemSequence = 2, LinkedSceneName = "Exit" }),
                Program.Item<Sprite>("Level1Entry", -100, 0, 200, 40, new MenuElementComponent { ItemSequence = 1, LinkedSceneName = "Level1" }),
                Program.Item<Sprite>("Crosshair", 0, 0, 32, 32));
        }

        private static IceScene Level1()
        {
            // BlackHole and Repulsor have no CollisionComponent, so PlayState hooks no collision
            // for them, though their components still get auras.
            IceScene scene = Program.Scene(View,
                Faction(Program.Item<Sprite>("Turret", -600, -20, 40, 40, HealthComponent.Generate(3, 3), new CollisionComponent()), CollisionManager.FactionTypes.Player),
                Faction(Program.Item<Sprite>("TargetPlanet", 480, -60, 120, 120, HealthComponent.Generate(5, 5), new CollisionComponent()), CollisionManager.FactionTypes.Enemy),
                Faction(Program.Item<Sprite>("Moon", 680, -20, 40, 40, new ShieldComponent { AbsorptionStrength = 3, AbsorptionRemaining = 3 },
                    new OrbitComponent { OrbitCenter = new Vector2(520, -20), RotationSpeed = 50 }, new CollisionComponent()), CollisionManager.FactionTypes.Enemy),
                Program.Item<Sprite>("BlackHole", -100, 150, 40, 40, new SuckingComponent { SuckingPower = 3, EffectRadius = 250 }),
                Program.Item<Sprite>("Repulsor", 100, -200, 40, 40, new RepulsionComponent { RepulsionPower = 3, EffectRadius = 200 }));
            // Already carries a VelocityComponent, so PlayState's fallback is not used; the aura
            // templates below must exist under these names for CreateCopy to find them.
            scene.Templates.Add(Program.Item<Sprite>("Projectile", 0, 0, 8, 8, new VelocityComponent(), PropulsionComponent.Generate(2),
                new DurationComponent { SecondsUntilDelete = 2, DurationOnlyOffScreen = true }, new CollisionComponent { AmountOfDamage = 1 }));
            scene.Templates.Add(Program.Item<AnimatedSprite>("LargeExplosion1", 0, 0, 64, 64));
            scene.Templates.Add(Program.Item<Sprite>("ShieldAura", 0, 0, 60, 60));
            scene.Templates.Add(Program.Item<Sprite>("SuckingAura", 0, 0, 80, 80));
            scene.Templates.Add(Program.Item<Sprite>("RepulsionAura", 0, 0, 80, 80));
            return scene;
        }

        /// <summary>
        /// Returns the same item so it can wrap an Item call inline.
        /// </summary>
        private static SceneItem Faction(SceneItem item, CollisionManager.FactionTypes faction)
        {
            item.FactionId = (int)faction;
            return item;
        }
    }
}
