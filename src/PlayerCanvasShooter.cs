/*
 * Turns holding a UI element into continuous fire: pointer down and up toggle isPressed and keep
 * the latest event data.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayerCanvasShooter : MonoBehaviour , IPointerDownHandler , IPointerUpHandler
{
		PlayerShootController MyPlayer;

		 PointerEventData Data=new PointerEventData(EventSystem.current);
public 		bool isPressed;
	
		void Start ()
		{
				MyPlayer=FindObjectOfType<PlayerShootController>();
		}

		#region IPointerDownHandler implementation


		public void OnPointerDown (PointerEventData evtData)
		{
				Data = evtData;
				isPressed = true;
		}

		#endregion

		#region IPointerUpHandler implementation

		public void OnPointerUp (PointerEventData evtData)
		{
				Data = evtData;
				isPressed = false;
		}

		#endregion
		/// <summary>
		/// Fires on each physics step while pressed, with a player present and the game status flag
		/// set.
		/// </summary>
		void FixedUpdate ()
		{

				if(isPressed && MyPlayer!=null && GameConstants.getGameStatus())
				{
						MyPlayer.Shoot(Data);
				}
		}
}
