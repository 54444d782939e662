/*
 * Tracks a position that follows the mouse while dragged in immediate-mode GUI.
 */
namespace Engine.Database.Base {

	using System;
		
	using UnityEngine;

	public class GUIDraggableObject
	{
		protected Vector2 m_Position;
		private Vector2 m_DragStart;
		private bool m_Dragging;

		public GUIDraggableObject(Vector2 position)
		{
			m_Position = position;
		}

		public bool Dragging
		{
			get { return m_Dragging; }
		} 


		public Vector2 Position
		{
			get { return m_Position; }
			set { m_Position = value; }
		}

		
		/// <summary>
		/// Returns the drag information and updates position based on mouse location within given rectangle
		/// </summary>
		public void Drag(Rect draggingRect)
		{
			// Uses Event.current, so this must be called during GUI event handling. For example,
			// with the position at (10,10), a click at (15,12) stores an offset of (5,2); moving
			// the mouse to (40,30) then puts the position at (35,28).
			if(Event.current.type == EventType.MouseUp)
			{
				m_Dragging = false;
			}
			else if(Event.current.type == EventType.MouseDown && draggingRect.Contains(Event.current.mousePosition))
			{
				m_Dragging = true;
				m_DragStart = Event.current.mousePosition - m_Position;
				Event.current.Use();
			}
			
			if(m_Dragging)
			{
				m_Position = Event.current.mousePosition - m_DragStart;
			}
		}
		
	}
}
