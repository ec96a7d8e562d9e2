/*
 * A ReloadEvent of type ADD_ITEM that carries one integer id, which Save dispatches to its
 * listeners.
 */
using UnityEngine;

public class AddItemToSaveEvent : ReloadEvent
{
	public const string ADD_ITEM = "ADD_ITEM";


	public int id;


	public AddItemToSaveEvent(int id):base(ADD_ITEM)
	{
		this.id = id;
	}
}
