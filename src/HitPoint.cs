using UnityEngine;

/// <summary>
/// Hit point script where chcking which part has hit by player and giving the multifunctional solution
/// </summary>
public class HitPoint : MonoBehaviour 
{
		/// <summary>
		/// Getting The reference variable of Parent Script
		/// </summary>
		public EnemyShooter MyParent;
		/// <summary>
		/// Almighty for the getting the current object to which bulletcollision done 
		/// </summary>
		public GameObject MyParentObj;

		/// <summary>
		/// Caches the parent's GameObject so a hit collider can reach the enemy object straight
		/// away.
		/// </summary>
		void Start ()
		{
				MyParentObj = MyParent.gameObject;
		}

		/// <summary>
		/// returning the reference parent
		/// </summary>
		/// <returns>The parent.</returns>
		public EnemyShooter getParent ()
		{
				return MyParent;
		}	

		/// <summary>
		/// returning the game object of the script who has this script
		/// </summary>
		/// <returns>The parent object.</returns>
		public GameObject getParentObj ()
		{
				return MyParentObj;
		}
}
