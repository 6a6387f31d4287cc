/*
 * Base for InteractionController targets; the press, hold and release hooks do nothing unless
 * overridden.
 */
using UnityEngine;

public abstract class InteractiveObject : MonoBehaviour {

	public virtual void GUICursorMouseUp(GuiCursor cursor){
	}
	
	public virtual void GUICursorUpdate(GuiCursor cursor){
	}
	
	public virtual void GUICursorMouseDown(GuiCursor cursor){
	}
}
