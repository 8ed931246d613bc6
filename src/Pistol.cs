using UnityEngine;

public class Pistol : Guns 
{
		//Gun Specification
		public enum TypesOfPistols
		{
				Revolver_AA = 0,
				Compact_Z=1,
				Thundar_V2=2,
				Model_7_Special=3,
				PMP_Rajor=4
		}
		//With Inheritance it is Declared that it has to use existing variable that are been reserved to its parents
		public void Start ()
		{
				base.Start ();
				getMyUpdateData ();
		}
}
