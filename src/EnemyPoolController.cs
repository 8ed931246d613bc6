using UnityEngine;

public class EnemyPoolController : MonoBehaviour {
	public CameraAutoAiming Player;
	void Start () {
		Player=FindObjectOfType<CameraAutoAiming>();
	}
	/// <summary>
	/// Reuses the first child under the enemy type's container; moving it to the last sibling makes
	/// the next call take a different pooled child.
	/// </summary>
	public void generateEnemy(EnemyPoint enemy){
		Transform tempParent=transform.GetChild(enemy.EnemyType);
		GameObject genPrefab=tempParent.GetChild(0).gameObject;
		genPrefab.transform.position=enemy.StartPose.position;
		genPrefab.transform.rotation=enemy.StartPose.rotation;
		genPrefab.transform.SetAsLastSibling();
		EnemyShooter ES=genPrefab.GetComponent<EnemyShooter>();
		ES.setFOV(enemy.TargetFOV);
		ES.setAimOffset(enemy.AimPositionOffset);

		Player.AddEnemy(genPrefab);
		// Registered inactive; the camera activates it when it is chosen or queued.
		genPrefab.SetActive(false);
	}
	public void ResetEnemy(GameObject myEnemy){
		Player.RemoveEnemy(myEnemy);
	}
}
