/*
 * Places pooled enemies at spawn points, copies each point's FOV and aim offset onto the enemy,
 * and registers it, inactive, with the aiming camera.
 */
using UnityEngine;

public class EnemyPoolController : MonoBehaviour {
	public CameraAutoAiming Player;
	void Start () {
		Player=FindObjectOfType<CameraAutoAiming>();
	}
	public void generateEnemy(EnemyPoint enemy){
		Transform typeContainer=transform.GetChild(enemy.EnemyType);
		GameObject pooledEnemy=typeContainer.GetChild(0).gameObject;
		pooledEnemy.transform.position=enemy.StartPose.position;
		pooledEnemy.transform.rotation=enemy.StartPose.rotation;
		// Moving the used child to the end means the next call for this type takes a different
		// pooled enemy.
		pooledEnemy.transform.SetAsLastSibling();
		EnemyShooter ES=pooledEnemy.GetComponent<EnemyShooter>();
		ES.setFOV(enemy.TargetFOV);
		ES.setAimOffset(enemy.AimPositionOffset);

		Player.AddEnemy(pooledEnemy);
		pooledEnemy.SetActive(false);
	}
	public void ResetEnemy(GameObject myEnemy){
		Player.RemoveEnemy(myEnemy);
	}
}
