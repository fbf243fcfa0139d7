/*
 * Holds an artboard's transitions to other artboards, with at most one found per target. It also
 * holds a single external transition that is created on first access. Show, hide and dirty-marking
 * reach the external transition only if it already exists. Serialization writes only valid
 * transitions, and deserialization replaces the whole list.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Serialization.Items;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions;
using Assets.Brabedex.Scripts.UI.Selection;
using Brabedex.Scripts.Serialization;
using Brabedex.Scripts.UI.ActionParts.TransitionHolders;
using Brabedex.Scripts.UI.ArtboardParts;
using Brabedex.Scripts.UI.Styles;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Brabedex.Scripts.UI.ActionsParts.View
{
   public class ArtboardTransitionsList : TransitionsListBase<ToArtboardItemAction, ArtboardTransition>
   {
      private readonly Artboard _artboard;
      private ArtboardExternalTransition _externalTransition;
      private Externals.Telriren.UnityUtils.Symbols.Symbol Symbol => _artboard.ParentSymbol;

      public ArtboardTransitionsList(Artboard artboard)
      {
         _artboard = artboard;
      }

      public ArtboardExternalTransition ExternalTransition
      {
         get
         {
            // Created on first access, and the artboard's container, if any, is told about it
            // once.
            if (_externalTransition == null)
            {
               _externalTransition = new ArtboardExternalTransition(_artboard);
               _artboard.Container()?.OnCreateExternalTransition(_externalTransition);
            }
            
            return _externalTransition;
         }
      }

      public int ValidTransitionsCount => GetValidTransitions().Count;

      /// <summary>
      /// Returns an existing transition to the target, or a new one that is not added to the list.
      /// </summary>
      public ArtboardTransition GetDefaultTransition(Artboard target) {
         return Transitions.FirstOrDefault(t => t.Target == target) ??
            new ArtboardTransition(_artboard, target);
      }
      
      public ArtboardTransition GetExistiongTransitionTo(Artboard target) {
         return Transitions.FirstOrDefault(t => t.Target == target);
      }

      protected override ArtboardTransition GetExistingTransition(ToArtboardItemAction action) {
         return GetExistiongTransitionTo(action.Target);
      }

      protected override ArtboardTransition CreateTransition(ToArtboardItemAction action) {
         return new ArtboardTransition(action.Source.ParentArtboard,
            action.Target);
      }

      /// <summary>
      /// Copies the other list's transition objects, so both lists then share the same instances.
      /// </summary>
      public void Reload(ArtboardTransitionsList transitions) {
         Transitions.Clear();
         Transitions.AddRange(transitions.Transitions);
      }

      public override void HideTransitions() {
         base.HideTransitions();
         _externalTransition?.Hide();
      }

      public override void ShowTransitions() {
         base.ShowTransitions();
         _externalTransition?.Show();
      }

      public void SetPositionsDirty() {
         foreach (ArtboardTransition t in Transitions) t.View.SetPositionDirty();
         // Reads the field rather than the property, so marking positions dirty never creates the
         // external transition.
         _externalTransition?.View.SetPositionDirty();
      }

      public List<ArtboardTransitionData> Serialize() {
         return GetValidTransitions().Select(t => new ArtboardTransitionData(t)).ToList();
      }

      public void Deserialize(List<ArtboardTransitionData> transitions,
         DeserializationConfig config) {
         Transitions.Clear();
         // A null list leaves the artboard with no transitions. Entries that deserialize to null
         // are skipped instead of registered.
         if (transitions == null) return; 
         foreach (var data in transitions) {
            var transition = data.Deserialize(_artboard, Symbol, config);
            if(transition != null) RegisterTransition(transition);
         }
      }
   }
}
