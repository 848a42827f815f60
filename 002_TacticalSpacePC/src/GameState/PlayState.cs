/*
 * Runs one level as a state on GameStateManager's stack. OnEntered registers input, loads the
 * scene, hooks collisions, gives each shield, sucking or repulsion component an aura and listens
 * for deaths. OnLeaving drops the input, the handler and the listeners and unloads the scene. Pop
 * calls OnEntered again on the state below, so a state pushed over this one and then popped makes
 * it run the whole load again.
 */
using System;
using System.Linq;
using IceCream;
using IceCream.Components;
using IceCream.Input;
using IceCream.SceneItems;
using IceCream.Services;
using IceCream.Utility;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using TacticalSpacePC.Components;
using TacticalSpacePC.Modules;

namespace TacticalSpacePC.GameState
{
    /// <summary>
    /// One level: arrow keys turn the turret, Space fires at the current firepower, Q and E lower and
    /// raise it; the level ends on the target planet's death (won), the player's (lost) or Escape.
    /// </summary>
    public class PlayState : GameState
    {
        /// <summary>
        /// The values double as command ids given to RegisterCommand and compared in the handler:
        /// Fire 0, FirepowerDown 1, FirepowerUp 2, Exit 3.
        /// </summary>
        public enum InputCommands
        {
            Fire,
            FirepowerDown,
            FirepowerUp,
            Exit
        }

        private const float TurnRadiansPerSecond = 2f;
        /// <summary>
        /// From the starting 300, four presses of E reach 500 and a fifth changes nothing; at 100,
        /// Q gives Max(100, 50) = 100.
        /// </summary>
        private const float FirepowerStep = 50f;
        private const float MinFirepower = 100f;
        private const float MaxFirepower = 500f;

        /// <summary>
        /// Not reset by OnEntered, so a re-entered level keeps the last firepower; it is also the
        /// projectile speed.
        /// </summary>
        float _firepower = 300f;
        IceTimer _shootTimer = new IceTimer();
        SceneItem _turret;
        SceneItem _targetPlanet;

        public PlayState(string sceneName)
            : base(sceneName)
        {

        }

        public override void OnEntered()
        {
            base.OnEntered();

            InitInput();

            CurrentScene = SceneManager.LoadScene(@"TacticalSpacePCContent\" + SceneName);

            // Looked up by type and name, so the scene must hold Sprites named Turret and
            // TargetPlanet, as TacticalSpaceScenes.Level1 does.
            _turret = CurrentScene.GetSceneItem<Sprite>("Turret");
            _targetPlanet = CurrentScene.GetSceneItem<Sprite>("TargetPlanet");

            // A copy of the list, since each aura registers a new scene item.
            foreach (var si in CurrentScene.SceneItems.ToList())
            {
                HookCollision(si);

                var shield = si.GetComponent<ShieldComponent>();
                if (null != shield)
                {
                    // The three checks are separate, so an item with several such components gets
                    // one aura for each.
                    shield.AuraSprite = RegisterAura("ShieldAura", si);
                }
                var sucking = si.GetComponent<SuckingComponent>();
                if (null != sucking)
                {
                    sucking.AuraSprite = RegisterAura("SuckingAura", si);
                }
                var repulsion = si.GetComponent<RepulsionComponent>();
                if (null != repulsion)
                {
                    repulsion.AuraSprite = RegisterAura("RepulsionAura", si);
                }
            }

            // Removed in OnLeaving, so repeated entries do not stack handlers.
            Messenger.GetInstance().AddListener(TS_MessageType.EnemyDeath.ToString(), OnEnemyDeath);
            Messenger.GetInstance().AddListener(TS_MessageType.PlayerDeath.ToString(), OnPlayerDeath);
        }

        public override void OnLeaving()
        {
            base.OnLeaving();
            InputCore.UnregisterAllCommands();
            InputCore.InputCommandFired -= InputCore_InputCommandFired;
            Messenger.GetInstance().RemoveListener(TS_MessageType.EnemyDeath.ToString(), OnEnemyDeath);
            Messenger.GetInstance().RemoveListener(TS_MessageType.PlayerDeath.ToString(), OnPlayerDeath);

            if (null != CurrentScene)
            {
                SceneManager.UnLoadScene(CurrentScene);
            }
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // At 60 frames a second this is about 0.033 radians a frame; holding both keys
            // together cancels out.
            float turn = TurnRadiansPerSecond * (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (InputCore.IsKeyDown(Keys.Left))
            {
                _turret.Rotation -= turn;
            }
            if (InputCore.IsKeyDown(Keys.Right))
            {
                _turret.Rotation += turn;
            }
        }

        private void InitInput()
        {
            InputCore.RegisterCommand((int)InputCommands.Fire, new Buttons[0], new[] { Keys.Space }, true);
            InputCore.RegisterCommand((int)InputCommands.FirepowerDown, new Buttons[0], new[] { Keys.Q }, true);
            InputCore.RegisterCommand((int)InputCommands.FirepowerUp, new Buttons[0], new[] { Keys.E }, true);
            InputCore.RegisterCommand((int)InputCommands.Exit, new Buttons[0], new[] { Keys.Escape }, true);

            InputCore.InputCommandFired += InputCore_InputCommandFired;
        }

        private void InputCore_InputCommandFired(InputCommand command)
        {
            if (command.id == (int)InputCommands.Fire)
            {
                FirePlayerTurret();
            }
            else if (command.id == (int)InputCommands.FirepowerDown)
            {
                _firepower = Math.Max(MinFirepower, _firepower - FirepowerStep);
            }
            else if (command.id == (int)InputCommands.FirepowerUp)
            {
                _firepower = Math.Min(MaxFirepower, _firepower + FirepowerStep);
            }
            else if (command.id == (int)InputCommands.Exit)
            {
                // Pop takes the top state off and calls its OnLeaving, so this assumes the level
                // is on top.
                GameStateManager.Pop();
            }
        }

        private void FirePlayerTurret()
        {
            if (!_shootTimer.Stopwatch(50))
            {
                return;
            }
            var projectile = CurrentScene.CreateCopy<Sprite>("Projectile");
            projectile.Position = _turret.BoundingRect.Center.ToVector2();
            projectile.FactionId = (int)CollisionManager.FactionTypes.PlayerProjectile;

            var velocity = projectile.GetComponent<VelocityComponent>();
            // A template without a VelocityComponent gets a zero one, so the speed below can still
            // be set.
            if (null == velocity)
            {
                velocity = VelocityComponent.Generate(0, 0);
                projectile.AddComponent(velocity);
            }
            // A unit vector along the rotation times firepower: rotation 0 at firepower 300 gives
            // (300, 0).
            velocity.Velocity = new Vector2((float)Math.Cos(_turret.Rotation), (float)Math.Sin(_turret.Rotation)) * _firepower;

            // The OnEntered loop hooked only the items present at load, so each projectile is
            // hooked here.
            HookCollision(projectile);
            CurrentScene.RegisterSceneItem(projectile);
            // Static, so it counts shots across every level of the session.
            TsGameData.ShotsFiredThisSession++;
        }

        private SceneItem RegisterAura(string templateName, SceneItem owner)
        {
            var aura = CurrentScene.CreateCopy<Sprite>(templateName);
            aura.Position = owner.Position;
            CurrentScene.RegisterSceneItem(aura);
            return aura;
        }

        private static void HookCollision(SceneItem si)
        {
            var collision = si.GetComponent<CollisionComponent>();
            if (null != collision)
            {
                collision.CollisionCallback += CollisionManager.CollisionComponent_CollisionCallback;
            }
        }

        private void OnEnemyDeath(object item)
        {
            // Reference comparison: only the TargetPlanet item ends the level, and other enemies'
            // deaths are ignored.
            if (item == _targetPlanet)
            {
                GameStateManager.Pop();
            }
        }

        private void OnPlayerDeath(object item)
        {
            // Any player death ends the level.
            GameStateManager.Pop();
        }
    }
}
