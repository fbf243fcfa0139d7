/*
 * Follows an action from inside a symbol out to the item that uses the symbol. A rectangle is made
 * a symbol and the symbol is entered. The inner item's click action is dropped on the external
 * action target, which shows an external transition view. Back in the document, the symbol's item
 * is expected to offer that action toward a second artboard under the external action's name.
 */
using System.Linq;
using Assets.Brabedex.Scripts.EditPath;
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions.Views;
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Brabedex.Tests.Interactions
{
    public class ExternalActionsTests : InteractionsHost
    {
        [Fact]
        public void AnActionDroppedOnTheExternalTargetInASymbolIsOfferedByTheSymbolsItem()
        {
            AddRectangle();
            ClickTopPanel("CreateSymbolButton");
            var dialog = Workspace.Dialogs.GetComponentInChildren<CreateSymbolDialog>();
            dialog.GetComponentInChildren<InputField>().text = "Button";
            Click(At(dialog.CreateButton));
            var symbolItem = (SymbolItem)Workspace.Selection.SelectedItems.Single().Item;
            // The double click on the symbol's item enters the symbol, whose artboard then holds
            // the single inner item.
            Run(symbolItem.SimulateAreaDoubleClick());
            var inner = Workspace.SelectedArtboard.Node.Children.Single().Item;
            Select(inner);

            DragAction(new ActionId(ActionType.Click), Workspace.ExternalActionView);
            var external = (ExternalAction)inner.Actions.Single();
            Assert.NotNull(Workspace.Transitions.GetComponentInChildren<ArtboardExternalTransitionView>());
            // The document part of the path leads back out of the symbol.
            Click(At(Workspace.GetComponentInParent<Canvas>().GetComponentInChildren<DocumentPathPart>()));
            ClickTopPanel("ArtboardButton");
            var second = Workspace.SelectedArtboard;
            Select(symbolItem);
            // The toggle's id is built from the symbol's transition for the external action, so
            // the item's new action should carry the external action's name.
            DragAction(new ActionId(symbolItem.SymbolData.GetSymbol().Events.GetTransition(external)), second);

            Assert.Equal(external.Name, symbolItem.Actions.Single().ActionId.Text);
        }
    }
}
