/*
 * Plays TacticalSpace through TacticalSpaceRun frame by frame and checks the menu, the turret,
 * projectiles, gravity wells, the orbiting moon with its auras, and damage and death. State is
 * read through the active scene and TsGameData's state manager. TacticalSpaceRuleTests instead
 * loads the level scene without a running game and calls the rules directly: the gravity range and
 * speed cap, the collision callback, the health death message and the duration timer. That class
 * drives the timer by setting IceTimer.Now by hand. xUnit makes a new test-class instance for each
 * test, so each rule test loads a fresh scene and unloads it in Dispose.
 */
using System;
using System.Linq;
using IceCream.Components;
using IceCream.Drawing;
using IceCream.Physics;
using IceCream.SceneItems;
using IceCream.Services;
using IceCream.Utility;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using TacticalSpacePC;
using TacticalSpacePC.Components;
using TacticalSpacePC.GameState;
using TacticalSpacePC.Modules;
using Xunit;

namespace IceCream.Tests
{
    public class TacticalSpaceTests
    {
        private static IceScene Scene
        {
            get { return SceneManager.ActiveScene; }
        }

        private static TacticalSpacePC.GameState.GameState Current
        {
            get { return TsGameData.MainGameStateManager.CurrentState; }
        }

        private static T Item<T>(string name) where T : SceneItem
        {
            return Scene.GetSceneItem<T>(name);
        }

        /// <summary>
        /// The crosshair starts on Level1Entry, so Enter opens level 1.
        /// </summary>
        private static TacticalSpaceRun StartLevel()
        {
            var game = new TacticalSpaceRun();
            game.Step(Keys.Enter);
            return game;
        }

        /// <summary>
        /// A new press of Space, more than 50 ms after the last shot.
        /// </summary>
        private static SceneItem Fire(TacticalSpaceRun game)
        {
            game.Step();
            game.Step();
            game.Step(Keys.Space);
            // The newest player projectile, taken as the last one in the scene's list.
            return Scene.SceneItems.Last(i => i.FactionId == (int)CollisionManager.FactionTypes.PlayerProjectile);
        }

        [Fact]
        public void GameOpensOnTheMenu()
        {
            using (new TacticalSpaceRun())
            {
                Assert.IsType<MenuState>(Current);
                Assert.Equal(Item<Sprite>("Level1Entry").Position, Item<Sprite>("Crosshair").Position);
                Assert.StartsWith("Objective: Destroy the planet", Item<TextItem>("Help").Text);
                Assert.Equal("Shots fired this session: " + TsGameData.ShotsFiredThisSession, Item<TextItem>("ShotsFiredText").Text);
                Assert.True(Item<Sprite>("Background").Visible);
            }
        }

        [Fact]
        public void CrosshairMovesAndWrapsAtBothEnds()
        {
            using (var game = new TacticalSpaceRun())
            {
                Vector2 level = Item<Sprite>("Level1Entry").Position, exit = Item<Sprite>("ExitEntry").Position;
                Sprite crosshair = Item<Sprite>("Crosshair");
                game.Step(Keys.Up);
                // With two entries, Up from the level entry wraps round to the exit, and S or D
                // moves on from the first entry to the second.
                Assert.Equal(exit, crosshair.Position);
                game.Step(Keys.S);
                Assert.Equal(level, crosshair.Position);
                game.Step(Keys.D);
                Assert.Equal(exit, crosshair.Position);
            }
        }

        [Fact]
        public void SelectOnALevelEntryOpensThatLevel()
        {
            using (StartLevel())
            {
                Assert.IsType<PlayState>(Current);
                Assert.Equal("Level1", Current.SceneName);
                Assert.NotNull(Item<Sprite>("Turret"));
            }
        }

        [Theory]
        [InlineData(new[] { Keys.Down, Keys.Space })]
        [InlineData(new[] { Keys.Escape })]
        public void TheExitEntryOrEscapeEndsTheGame(Keys[] presses)
        {
            using (var game = new TacticalSpaceRun())
            {
                foreach (Keys key in presses)
                {
                    game.Step(key);
                }
                // The quit flag is set in the same frame. The game exits only after one further
                // step and a frame of its own.
                Assert.True(TsGameData.ShouldQuit);
                game.Step();
                game.RunOneFrame();
                Assert.True(game.Exited);
            }
        }

        [Fact]
        public void TurretTurnsAndFiresAtTheFirepowerAndTheMenuCountsTheShots()
        {
            using (var game = StartLevel())
            {
                Sprite turret = Item<Sprite>("Turret");
                for (int frame = 0; frame < 10; frame++)
                {
                    game.Step(Keys.Right);
                }
                game.Step(Keys.Left);
                // Ten frames turning right and one turning left leave a net 9 frames at 2 rad/s,
                // each 0.02 s long: 0.36 rad.
                Assert.Equal(9 * 2f * 0.02f, turret.Rotation, 4);

                int shots = TsGameData.ShotsFiredThisSession;
                // E raises the firepower.
                game.Step(Keys.E);
                SceneItem shot = Fire(game);
                // Fire returns the shot after the frame in which it was made, when it may already
                // have gained a little speed, hence a range of 1 above the firing speed.
                Assert.InRange(shot.GetComponent<VelocityComponent>().Velocity.Length(), 350, 351);
                Assert.Equal(turret.Rotation, shot.Rotation, 4);
                // Two separate presses of Q, made distinct by the empty frame between them, bring
                // the speed from 350 down to 250.
                game.Step(Keys.Q);
                game.Step();
                game.Step(Keys.Q);
                Assert.InRange(Fire(game).GetComponent<VelocityComponent>().Velocity.Length(), 250, 251);
                Assert.Equal(shots + 2, TsGameData.ShotsFiredThisSession);

                game.Step(Keys.Escape);
                Assert.IsType<MenuState>(Current);
                // The menu text is rebuilt with the new count when the level is left.
                Assert.Equal("Shots fired this session: " + (shots + 2), Item<TextItem>("ShotsFiredText").Text);
            }
        }

        [Fact]
        public void ProjectilesFlyPushedAlongTheirTravelAndExpireOnlyOffScreen()
        {
            using (var game = StartLevel())
            {
                // Straight up, clear of every body and field.
                Item<Sprite>("Turret").Rotation = -MathHelper.PiOver2;
                SceneItem shot = Fire(game);
                var velocity = shot.GetComponent<VelocityComponent>();
                float y = shot.PositionY, speed = velocity.Velocity.Length();
                game.Step();
                // One 0.02 s frame moves the shot up by speed × 0.02, and its speed grows by 0.1
                // along its travel.
                Assert.Equal(y - speed * 0.02f, shot.PositionY, 3);
                Assert.Equal(speed + 2 * 0.05f, velocity.Velocity.Length(), 3);
                Assert.Equal(-MathHelper.PiOver2, shot.Rotation, 4);

                // A projectile at rest has no direction to be pushed along, and stays at rest.
                var atRest = Scene.CreateCopy<Sprite>("Projectile");
                atRest.Position = new Vector2(2000, 2000);
                Scene.RegisterSceneItem(atRest);
                game.Step();
                Assert.Equal(Vector2.Zero, atRest.GetComponent<VelocityComponent>().Velocity);

                // Off screen after about 1.25 s, removed 2 s later.
                for (int frame = 0; frame < 125; frame++)
                {
                    game.Step();
                }
                // Fire and the earlier steps plus 125 frames make about 2.6 s, short of the 1.25 s
                // + 2 s = 3.25 s before removal. The 75 frames that follow take it past 4 s.
                Assert.Contains(shot, Scene.SceneItems);
                for (int frame = 0; frame < 75; frame++)
                {
                    game.Step();
                }
                Assert.DoesNotContain(shot, Scene.SceneItems);
            }
        }

        [Fact]
        public void GravityWellsPullAndPushProjectilesInRangeAndDrawTheirLines()
        {
            // A static flag, turned off again after the test.
            TsGameData.DrawGravityLineDebug = true;
            using (var game = StartLevel())
            {
                SceneItem pulled = Fire(game), pushed = Fire(game);
                // 100 px from each well lies within the radius of both, 250 and 200.
                pulled.Position = Item<Sprite>("BlackHole").Position + new Vector2(100, 0);
                pushed.Position = Item<Sprite>("Repulsor").Position + new Vector2(100, 0);
                pulled.GetComponent<VelocityComponent>().Velocity = pushed.GetComponent<VelocityComponent>().Velocity = new Vector2(0, 1);
                // Cleared so that only the lines from the next frame are counted, one for each
                // projectile in range.
                DrawingManager.Lines.Clear();
                game.Step();
                Assert.True(pulled.GetComponent<VelocityComponent>().Velocity.X < 0);
                Assert.True(pushed.GetComponent<VelocityComponent>().Velocity.X > 0);
                Assert.Equal(2, DrawingManager.Lines.Count);

                // A copy of a well reaches as far as the well.
                var sucking = new SuckingComponent();
                var repulsion = new RepulsionComponent();
                // The copies are checked to see that CopyValuesTo carries over the effect radius.
                Item<Sprite>("BlackHole").GetComponent<SuckingComponent>().CopyValuesTo(sucking);
                Item<Sprite>("Repulsor").GetComponent<RepulsionComponent>().CopyValuesTo(repulsion);
                Assert.Equal(250, sucking.EffectRadius);
                Assert.Equal(200, repulsion.EffectRadius);
            }
            TsGameData.DrawGravityLineDebug = false;
        }

        [Fact]
        public void TheMoonOrbitsAndAurasFollowTheirOwnersAndGoWithThem()
        {
            using (var game = StartLevel())
            {
                Sprite moon = Item<Sprite>("Moon"), hole = Item<Sprite>("BlackHole"), repulsor = Item<Sprite>("Repulsor");
                Vector2 centre = moon.GetComponent<OrbitComponent>().OrbitCenter, before = moon.Position;
                float radius = Vector2.Distance(before, centre);
                game.Step();
                Assert.NotEqual(before, moon.Position);
                // Checked to two decimal places, so the moon moves along a circle around the orbit
                // centre.
                Assert.Equal(radius, Vector2.Distance(moon.Position, centre), 2);

                // The shield places its aura before the orbit moves the moon in the same frame.
                SceneItem aura = moon.GetComponent<ShieldComponent>().AuraSprite;
                before = moon.Position;
                game.Step();
                Assert.Equal(before, aura.Position);
                Assert.Equal(hole.Position, hole.GetComponent<SuckingComponent>().AuraSprite.Position);
                Assert.Equal(repulsor.Position, repulsor.GetComponent<RepulsionComponent>().AuraSprite.Position);

                moon.MarkForDelete = true;
                game.Step();
                // The aura is only checked for after two frames.
                game.Step();
                Assert.DoesNotContain(aura, Scene.SceneItems);
            }
        }

        [Fact]
        public void HitsDamageShieldOrHealthWithAnExplosionAndEnemyShotsHurtThePlayer()
        {
            using (var game = StartLevel())
            {
                Sprite planet = Item<Sprite>("TargetPlanet"), moon = Item<Sprite>("Moon"), turret = Item<Sprite>("Turret");
                SceneItem shot = Fire(game);
                shot.Position = planet.BoundingRect.Center.ToVector2();
                game.Step();
                Assert.DoesNotContain(shot, Scene.SceneItems);
                // The shot is removed in the frame it overlaps the planet, and the explosion
                // appears where the shot last was.
                Assert.Equal(4, planet.GetComponent<HealthComponent>().CurrentHealth);
                Assert.Equal(shot.Position, Item<AnimatedSprite>("LargeExplosion1").Position);

                shot = Fire(game);
                shot.Position = moon.Position + new Vector2(16, 16);
                game.Step();
                // The shot into the shielded moon lowers the shield's absorption, not the moon's
                // health.
                Assert.Equal(2, moon.GetComponent<ShieldComponent>().AbsorptionRemaining);

                // A copy of the projectile turned into an enemy shot, moving right from the
                // turret's position into it.
                var enemyShot = Scene.CreateCopy<Sprite>("Projectile");
                enemyShot.FactionId = (int)CollisionManager.FactionTypes.EnemyProjectile;
                enemyShot.Position = turret.Position;
                enemyShot.GetComponent<VelocityComponent>().Velocity = new Vector2(1, 0);
                Scene.RegisterSceneItem(enemyShot);
                game.Step();
                Assert.Equal(2, turret.GetComponent<HealthComponent>().CurrentHealth);
                Assert.DoesNotContain(enemyShot, Scene.SceneItems);
            }
        }

        [Theory]
        [InlineData("TargetPlanet")]
        [InlineData("Turret")]
        public void TheTargetPlanetsOrThePlayersDeathEndsTheLevel(string name)
        {
            using (var game = StartLevel())
            {
                // Either death takes the game back to the menu within one frame.
                Item<Sprite>(name).GetComponent<HealthComponent>().CurrentHealth = 0;
                game.Step();
                Assert.IsType<MenuState>(Current);
            }
        }

        [Fact]
        public void AnotherEnemysDeathOrAUsedUpShieldOnlyRemovesThatEnemy()
        {
            using (var game = StartLevel())
            {
                Sprite moon = Item<Sprite>("Moon");
                moon.GetComponent<ShieldComponent>().AbsorptionRemaining = 0;
                // The death message is queued directly to the Messenger, so the moon is removed
                // while the level goes on.
                Messenger.GetInstance().QueueMessage(TS_MessageType.EnemyDeath.ToString(), moon);
                game.Step();
                Assert.DoesNotContain(moon, Scene.SceneItems);
                Assert.IsType<PlayState>(Current);
            }
        }
    }

    /// <summary>
    /// The rules the jobs rest on, on the example's level scene without a running game.
    /// </summary>
    public class TacticalSpaceRuleTests : IDisposable
    {
        private readonly IceScene _scene;

        public TacticalSpaceRuleTests()
        {
            SceneHost.TacticalSpaceScenes.Supply();
            // Loaded in the constructor and unloaded in Dispose.
            _scene = SceneManager.LoadScene(@"TacticalSpacePCContent\Level1");
        }

        public void Dispose()
        {
            SceneManager.UnLoadScene(_scene);
        }

        /// <summary>
        /// With a radius of 200, a distance of 200 counts as in range and 201 does not. Both kinds
        /// of projectile are affected, while a plain enemy is not.
        /// </summary>
        [Theory]
        [InlineData(CollisionManager.FactionTypes.PlayerProjectile, 200, true)]
        [InlineData(CollisionManager.FactionTypes.EnemyProjectile, 100, true)]
        [InlineData(CollisionManager.FactionTypes.Enemy, 100, false)]
        [InlineData(CollisionManager.FactionTypes.PlayerProjectile, 201, false)]
        public void GravityActsOnlyOnProjectilesInRange(CollisionManager.FactionTypes faction, float distance, bool acts)
        {
            var item = new Sprite { FactionId = (int)faction, Position = new Vector2(distance, 0) };
            Assert.Equal(acts, GravityEffect.IsProjectileValidForGravityEffect(item, Vector2.Zero, 200));
        }

        [Fact]
        public void GravityCapsSpeedOnBothSides()
        {
            var velocity = VelocityComponent.Generate(490, -900);
            GravityEffect.ApplyGravityEffect(new Sprite(), new Vector2(100, -100), velocity, 200, 1000);
            // Each axis ends at most 500 in size: X rises from 490 to the cap of 500, and Y,
            // already -900, is cut to -500.
            Assert.Equal(new Vector2(500, -500), velocity.Velocity);
        }

        [Fact]
        public void ShieldTakesTheDamageWhicheverWayThePairComesAndAPairAlreadyHitIsIgnored()
        {
            var enemy = new Sprite { FactionId = (int)CollisionManager.FactionTypes.Enemy };
            enemy.AddComponent(HealthComponent.Generate(5, 5));
            enemy.AddComponent(new ShieldComponent { AbsorptionRemaining = 3 });
            var shot = new Sprite { FactionId = (int)CollisionManager.FactionTypes.PlayerProjectile };
            shot.AddComponent(new CollisionComponent { AmountOfDamage = 2 });
            _scene.RegisterSceneItem(enemy);
            _scene.RegisterSceneItem(shot);

            // The enemy comes first in the pair here. Sending the same pair a second time must
            // change nothing, or the shield would drop below 1 or health would fall.
            var collision = new CollisionEventArgs { CollidedSceneItemA = enemy, CollidedSceneItemB = shot };
            CollisionManager.CollisionComponent_CollisionCallback(null, collision);
            CollisionManager.CollisionComponent_CollisionCallback(null, collision);
            Assert.True(shot.MarkForDelete);
            // The shield absorbs the shot's 2 damage (3 - 2 = 1), and health stays at 5.
            Assert.Equal(1, enemy.GetComponent<ShieldComponent>().AbsorptionRemaining);
            Assert.Equal(5, enemy.GetComponent<HealthComponent>().CurrentHealth);
        }

        [Fact]
        public void HealthAnnouncesADeathOnce()
        {
            SceneItem planet = _scene.GetSceneItem<Sprite>("TargetPlanet");
            var health = planet.GetComponent<HealthComponent>();
            health.CurrentHealth = health.DeathHealth;
            int deaths = 0;
            Action<object> count = item => deaths++;
            Messenger.GetInstance().AddListener(TS_MessageType.EnemyDeath.ToString(), count);
            // Two updates at death health must send only one message. HandOn then delivers the
            // queued message to the listener.
            health.Update(0);
            health.Update(0);
            Messenger.GetInstance().HandOn();
            // Removed so that later tests sharing the singleton do not count their own deaths
            // here.
            Messenger.GetInstance().RemoveListener(TS_MessageType.EnemyDeath.ToString(), count);
            Assert.Equal(1, deaths);
            Assert.True(planet.MarkForDelete);
        }

        [Fact]
        public void DurationStartsOverWhenItsItemComesBackOnScreen()
        {
            Vector2 offScreen = new Vector2(5000, 0);
            var item = new Sprite { Position = offScreen, BoundingRectSize = new Point(8, 8) };
            var duration = new DurationComponent { SecondsUntilDelete = 1, DurationOnlyOffScreen = true };
            item.AddComponent(duration);
            _scene.RegisterSceneItem(item);

            // The timer reads IceTimer.Now, so the test sets the clock by hand.
            IceTimer.Now = 0;
            duration.Update(0);
            IceTimer.Now = 600;
            item.Position = Vector2.Zero;
            // At 600 ms the item is on screen, which starts the duration over. Going off screen
            // again starts it from 600.
            duration.Update(0);
            item.Position = offScreen;
            duration.Update(0);
            IceTimer.Now = 1500;
            duration.Update(0);
            // At 1500 ms only 900 ms have passed since 600, so the item stays.
            Assert.False(item.MarkForDelete);
            IceTimer.Now = 1600;
            duration.Update(0);
            // At 1600 ms the full second has passed, so the item is marked for deletion.
            Assert.True(item.MarkForDelete);
        }
    }
}
