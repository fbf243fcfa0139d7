/*
 * Undo and redo history kept in two stacks, one of done commands and one of undone ones. Executing
 * a new command disposes and drops every undone command, so redo works only straight after undos.
 * ChangeEvent fires after each execute, undo and redo.
 */
using System;
using System.Collections.Generic;
using Brabedex.Scripts.Commands;
using Assets.Telriren.UnityTools.UnityExtensions;

namespace Assets.Brabedex.Scripts.UndoRedo
{
    public class CommandsManager
    {
        public bool CanUndo => _commands.Count > 0;
        public bool CanRedo => _undoneCommands.Count > 0;

        public event Action<Command> ChangeEvent;
        /// <summary>
        /// Count of done commands: executing A and B gives 2, an undo gives 1, and a redo gives 2
        /// again.
        /// </summary>
        public int Step => _commands.Count;
        public Command LastCommand { get; private set; }

        private readonly Stack<Command> _commands =
            new Stack<Command>();

        private readonly Stack<Command> _undoneCommands =
            new Stack<Command>();

        public void ExecuteCommand(Command command)
        {
            foreach (var undone in _undoneCommands)
            {
                undone.Dispose();
            }
            _undoneCommands.Clear();
            DoExecuteCommand(command);
        }

        private void DoExecuteCommand(Command command)
        {
            LastCommand = command;
            _commands.Push(command);
            command.Execute();
            ChangeEvent.Dispatch(command);
        }

        public void Undo()
        {
            // Pop throws on an empty stack, so check CanUndo first; Redo needs CanRedo in the same
            // way.
            var command = _commands.Pop();
            command.Undo();
            _undoneCommands.Push(command);
            ChangeEvent.Dispatch(command);
        }

        public void Redo()
        {
            var command = _undoneCommands.Pop();
            // Redo calls Execute again through the same path as a new command, so LastCommand and
            // ChangeEvent update just as on the first run.
            DoExecuteCommand(command);
        }

        public void Clear()
        {
            LastCommand = null;
            _commands.Clear();
            _undoneCommands.Clear();
        }
    }
}
