using System;
using Assets.Brabedex.Scripts.UI;

namespace Assets.Externals.Telriren.UnityUtils.Symbols.Commands
{
    /// <summary>
    /// What a symbol command does to one instance of a symbol, and undoes
    /// </summary>
    public interface ISymbolInstanceAction : IDisposable
    {
        void Execute(Workspace workspace);
        void Undo(Workspace workspace);
    }
}
