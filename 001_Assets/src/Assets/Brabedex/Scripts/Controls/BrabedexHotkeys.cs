/*
 * Maps keyboard shortcuts onto editing actions of the Workspace on the same GameObject. Awake
 * registers each shortcut from ControlsConstants with the shared KeyboardHotkeys singleton. Some
 * go straight to a workspace method; others go through a private guard that returns early while
 * the selection reports hotkeys as blocked. Zoom in and out are handled instead by two ZoomHotkey
 * objects that own key-repeat timing and are ticked from Update every frame. Each ZoomHotkey snaps
 * the current zoom to the next whole power of WorkspaceConstants.ZoomMult in its direction and
 * tweens there.
 */
using System;
using Assets.Brabedex.Scripts.UI;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityUtils.Architecture;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.InputProcessing;
using Assets.Brabedex.Scripts.Constants;
using Mokus.Interfaces;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Controls
{
    public class BrabedexHotkeys : BehaviourBase
    {
        private Workspace _workspace;
        private ZoomHotkey _zoomInHotkey;
        private ZoomHotkey _zoomOutHotkey;

        protected override void Awake()
        {
            base.Awake();
            // Every registration below dereferences this component, so Awake fails if no Workspace
            // sits on the same GameObject.
            _workspace = GetComponent<Workspace>();
            SelfCreatingSingleton<KeyboardHotkeys>.Instance.AddListener(OnBreakSymbol, ControlsConstants.BreakSymbol);
            SelfCreatingSingleton<KeyboardHotkeys>.Instance.AddListener(_workspace.Undo, ControlsConstants.Undo);
            // Redo has several key combinations, and each one gets the same handler, so any of
            // them triggers a redo.
            foreach (var key in ControlsConstants.Redo)
                SelfCreatingSingleton<KeyboardHotkeys>.Instance.AddListener(_workspace.Redo, key);
            SelfCreatingSingleton<KeyboardHotkeys>.Instance.AddListener(_workspace.Group, ControlsConstants.Group);
            SelfCreatingSingleton<KeyboardHotkeys>.Instance.AddListener(_workspace.Ungroup, ControlsConstants.Unroup);
            SelfCreatingSingleton<KeyboardHotkeys>.Instance.AddListener(_workspace.Selection.SelectAll,
                ControlsConstants.SelectAll);

            // The sign of the direction decides whether OnKeyPressed floors or ceils the current
            // zoom step before moving one step.
            _zoomInHotkey = new ZoomHotkey(_workspace, ControlsConstants.ZoomIn, 1);
            _zoomOutHotkey = new ZoomHotkey(_workspace, ControlsConstants.ZoomOut, -1);

            // The second argument true is passed only for the ToEnd shortcuts.
            SelfCreatingSingleton<KeyboardHotkeys>.Instance.AddListener(() => _workspace.MoveLayer(1), ControlsConstants.LayerUp);
            SelfCreatingSingleton<KeyboardHotkeys>.Instance.AddListener(() => _workspace.MoveLayer(-1), ControlsConstants.LayerDown);
            SelfCreatingSingleton<KeyboardHotkeys>.Instance.AddListener(() => _workspace.MoveLayer(1, true), ControlsConstants.LayerUpToEnd);
            SelfCreatingSingleton<KeyboardHotkeys>.Instance.AddListener(() => _workspace.MoveLayer(-1, true), ControlsConstants.LayerDownToEnd);
            SelfCreatingSingleton<KeyboardHotkeys>.Instance.AddListener(_workspace.ScrollableContainer.FitToScreen, ControlsConstants.FitToScreen);
            SelfCreatingSingleton<KeyboardHotkeys>.Instance.AddListener(_workspace.ScrollableContainer.ZoomToDefault, ControlsConstants.ZoomToDefault);
            SelfCreatingSingleton<KeyboardHotkeys>.Instance.AddListener(_workspace.ScrollableContainer.FitToSelection, ControlsConstants.FitToObject);
            SelfCreatingSingleton<KeyboardHotkeys>.Instance.AddListener(TrySave, ControlsConstants.Save);
            SelfCreatingSingleton<KeyboardHotkeys>.Instance.AddListener(TrySaveAs, ControlsConstants.SaveAs);
            SelfCreatingSingleton<KeyboardHotkeys>.Instance.AddListener(TryAddText, ControlsConstants.CreateText);
            SelfCreatingSingleton<KeyboardHotkeys>.Instance.AddListener(TryAddRectangle, ControlsConstants.CreateRectangle);
            SelfCreatingSingleton<KeyboardHotkeys>.Instance.AddListener(TryAddArtboard, ControlsConstants.CreateArtboard);

            // Only the private Try* handlers and OnBreakSymbol consult IsHotkeysBlocked; this and
            // the direct registrations above run regardless.
            SelfCreatingSingleton<KeyboardHotkeys>.Instance.AddListener(() => _workspace.FileManager.New(), ControlsConstants.NewFile);
        }

        private void TrySaveAs()
        {
            if (_workspace.Selection.IsHotkeysBlocked)
                return;
            _workspace.FileManager.SaveAs();
        }

        private void TrySave()
        {
            if (_workspace.Selection.IsHotkeysBlocked)
                return;
            _workspace.FileManager.Save();
        }

        private void TryAddText()
        {
            if (_workspace.Selection.IsHotkeysBlocked)
                return;
            _workspace.AddText();
        }

        private void TryAddRectangle()
        {
            if (_workspace.Selection.IsHotkeysBlocked)
                return;
            _workspace.AddRectangle();
        }

        private void TryAddArtboard()
        {
            if (_workspace.Selection.IsHotkeysBlocked)
                return;
            // The binding-mode check runs after the blocked check, and a false result stops
            // artboard creation; the text is handed to that check for the refused case.
            if (!_workspace.ProcessIfNotInBindings("Can't create artboard while in binding mode"))
                return;
            _workspace.AddArtboard();
        }

        /// <summary>
        /// The zoom repeaters are advanced only here, so holding a zoom key repeats only while this
        /// behaviour updates.
        /// </summary>
        public void Update()
        {
            _zoomInHotkey.UpdateWithDeltaTime();
            _zoomOutHotkey.UpdateWithDeltaTime();
        }

        private void OnBreakSymbol()
        {
            if (_workspace.Selection.IsHotkeysBlocked)
                return;

            _workspace.SymbolsContoller.BreakSymbols();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }
    }

    /// <summary>
    /// Turns a held key combination into repeated one-step zoom changes on the workspace's
    /// scrollable container.
    /// </summary>
    public class ZoomHotkey : IUpdatable
    {
        private static readonly float TweenTime = EffectConstants.FastTime;
        /// <summary>
        /// Seconds between repeated KeyPressed events while the combination is held.
        /// </summary>
        private static readonly float KeyRepeatTime = 0.1f;

        public readonly KeyCombinationRepeater Repeater;
        private readonly Workspace _workspace;
        private readonly int _direction;

        public ZoomHotkey(Workspace workspace, KeyCombination keys, int direction)
        {
            _workspace = workspace;
            _direction = direction;
            Repeater = new KeyCombinationRepeater(keys);
            Repeater.RepeatInterval = KeyRepeatTime;
            Repeater.KeyPressed += OnKeyPressed;
        }

        /// <summary>
        /// The time argument is ignored; the repeater advances itself through UpdateWithDeltaTime.
        /// </summary>
        public void Update(float time)
        {
            Repeater.UpdateWithDeltaTime();
        }

        private void OnKeyPressed(KeyCombination obj)
        {
            // The zoom is taken as an exponent of the multiplier m. With zoom m^2.3, zooming in
            // floors to 2 and adds 1, giving m^3, while zooming out ceils to 3 and subtracts 1,
            // giving m^2. An exact power such as m^2 moves to m^3 or m^1, so zoom always lands on
            // whole steps.
            var log = Math.Log(_workspace.ScrollableContainer.Zoom, WorkspaceConstants.ZoomMult);
            if (_direction > 0)
                log = Math.Floor(log);
            else
                log = Math.Ceiling(log);
            log += _direction;

            var newZoom = Math.Pow(WorkspaceConstants.ZoomMult, log);

            _workspace.ScrollableContainer.ZoomTo((float) newZoom, TweenTime, null, true);
        }
    }
}
