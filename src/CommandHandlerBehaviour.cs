/*
 * Keeps a queue of unit commands. On each fixed update it calls handle() on the head command and
 * dequeues it once handle() returns true. addCommand ignores new commands while a rope attack is
 * at the head. Combo attacks chain behind a combo at the head. A non-combo command arriving while
 * a combo is at the head matches no branch and is dropped. Every other case empties the queue and
 * leaves only the new command.
 */
using UnityEngine;
using System.Collections;

public class CommandHandlerBehaviour : UnitBehaviour {

	private Queue _commands;
	
	public override void Start () {
		_commands = new Queue();
		base.Start ();
	}
		
	public override void dealloc () {
		_commands.Clear();
		_commands = null;
		base.dealloc ();
	}
	
	public override void fixedUpdateBehaviour() {
		base.fixedUpdateBehaviour();
		if (_commands.Count == 0) {
			return;
		}
		// The head is read with an "as" cast, so anything queued must be a BaseCommand.
		var command = _commands.Peek() as BaseCommand;
		
		// A false result leaves the command at the head, so it is retried on the next fixed step.
		if (!command.handle()) {
			return;
		}
		
		_commands.Dequeue();
	}
	
	public void addCommand(BaseCommand command) {
		var currentCommand = _commands.Count > 0 ? _commands.Peek() as BaseCommand: null;
		if (currentCommand is RopeClotheslineAttackCommand || currentCommand is RopeTurnbackleAttackCommand) {
			return;
		}
		
		var isIncomingComboAttack = command is ComboAttackCommand;
    	var isCurrentComboAttack = (_commands.Count > 0 && (currentCommand is ComboAttackCommand));
	
    	// A combo arriving while the head is not a combo replaces the whole queue.
    	if (isIncomingComboAttack && !isCurrentComboAttack) {
    		_commands.Clear();
    		_commands.Enqueue(command);
    		return;
    	}
	
    	if (isIncomingComboAttack && isCurrentComboAttack) {
    		_commands.Enqueue(command);
        	return;
    	}
	
    	if (!isIncomingComboAttack && !isCurrentComboAttack) {
    		_commands.Clear();
    		_commands.Enqueue(command);
        	return;
    	}
	}

}
