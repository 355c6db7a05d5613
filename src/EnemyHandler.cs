/*
 * Drives one pooled enemy: each frame it slides the enemy straight across the screen in a
 * direction set by its spawn side, and when the player touches it, the result depends on
 * GameManager.Speed. While that speed is above zero, the touch scores a point, turns and enlarges
 * the enemy, plays its sound and returns it to EnemyManager's pool 0.3 s later through DisableObj.
 * At zero speed the same touch ends the round as a loss. OnEnable resets the per-use flags,
 * because the same object is reactivated from a queue many times.
 */
using UnityEngine;

public class EnemyHandler : MonoBehaviour
{
	public PosType posType;
	public EnemyType type;
	public Transform target;
	EnemyManager enemyManage;
	Animator animator;
	public float speed;
	bool canMove;
	bool isRotated;
	Vector3 rotateDown = new Vector3(0, 0, 180);
	Vector3 rotateLeft = new Vector3(0, 0, 90);
	Vector3 rotateRight = new Vector3(0, 0, -90);
	Vector3 rotateTopRight = new Vector3(0, 0, -45);
	Vector3 rotateBottomRight = new Vector3(0, 0, -135);
	Vector3 rotateTopLeft = new Vector3(0, 0, 45);
	Vector3 rotateBottomLeft = new Vector3(0, 0, 135);
	void Awake()
	{
		animator = GetComponent<Animator>();
		animator.SetInteger("State", 0);
	}
	/// <summary>
	/// Runs on every reactivation from the pool, so a reused enemy moves again and can be rotated
	/// again on its next hit.
	/// </summary>
	void OnEnable()
	{
		isRotated = false;
		canMove = true;
	}
	void Start()
	{
		enemyManage = EnemyManager.Instance;
		target = GameManager.Instance.player.transform;
	}

	// Update is called once per frame
	void Update()
	{
		if (canMove == false)
			return;
		// Translate works in local space, so these directions hold only while the rotation is
		// identity, which DisableObj restores before pooling. The diagonal vectors have length
		// about 1.41, so with speed 600 a diagonal enemy covers about 849 units per second.
		switch (posType)
		{
			case PosType.top:
				transform.Translate(Vector3.down * Time.deltaTime * speed);
				break;
			case PosType.bottom:
				transform.Translate(Vector3.up * Time.deltaTime * speed);
				break;
			case PosType.left:
				transform.Translate(Vector3.right * Time.deltaTime * speed);
				break;
			case PosType.right:
				transform.Translate(Vector3.left * Time.deltaTime * speed);
				break;
			case PosType.topright:
				transform.Translate(new Vector3(-1, -1, 0) * Time.deltaTime * speed);
				break;
			case PosType.bottomright:
				transform.Translate(new Vector3(-1, 1, 0) * Time.deltaTime * speed);
				break;
			case PosType.topleft:
				transform.Translate(new Vector3(1, -1, 0) * Time.deltaTime * speed);
				break;
			case PosType.bottomleft:
				transform.Translate(new Vector3(1, 1, 0) * Time.deltaTime * speed);
				break;
			default:
				break;
		}
	}

	//Player cham vao Enemy
	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.name.Equals("Player"))
		{
			// Stops Update from moving the enemy for the rest of this activation, in both the
			// scoring and the losing branch.
			canMove = false;
			if (GameManager.Instance.Speed > 0)
			{
				GameManager.Instance.Score++;
				if (isRotated == false)
				{
					isRotated = true;
					switch (posType)
					{
						case PosType.top:
							transform.rotation = Quaternion.Euler(Vector3.up);
							break;
						case PosType.bottom:
							transform.rotation = Quaternion.Euler(rotateDown);
							break;
						case PosType.left:
							transform.rotation = Quaternion.Euler(rotateLeft);
							break;
						case PosType.right:
							transform.rotation = Quaternion.Euler(rotateRight);
							break;
						case PosType.topright:
							transform.rotation = Quaternion.Euler(rotateTopRight);
							break;
						case PosType.bottomright:
							transform.rotation = Quaternion.Euler(rotateBottomRight);
							break;
						case PosType.topleft:
							transform.rotation = Quaternion.Euler(rotateTopLeft);
							break;
						case PosType.bottomleft:
							transform.rotation = Quaternion.Euler(rotateBottomLeft);
							break;
						default:
							break;
					}
				}

				switch (type)
				{
					case EnemyType.enemy1:
						SoundManager.Instance.PlayEnemy1();
						break;
					case EnemyType.enemy2:
						SoundManager.Instance.PlayEnemy2();
						break;
					case EnemyType.enemy3:
						SoundManager.Instance.PlayEnemy3();
						break;
					default:
						break;
				}
				// Shows the hit state and enlarges the sprite, and DisableObj then runs 0.3 s
				// later to return the object to its queue.
				animator.SetInteger("State", 1);
				gameObject.transform.localScale = new Vector3(2.5f, 2.5f, 0);
				Invoke("DisableObj", 0.3f);
			}
			else
			{
				GameManager.Instance.canPlay = false;
				GameManager.Instance.isOver = true;
				SoundManager.Instance.PlayLose();
				GameManager.Instance.ChangeStage();
			}
		}
	}
	public void DisableObj()
	{
		// A hit's delayed call would queue the enemy a second time.
		CancelInvoke("DisableObj");
		transform.rotation = Quaternion.identity;
		// The queue is chosen by the EnemyType on this object, so a later SpawnEnemy that takes
		// from that queue reactivates this same object.
		switch (type)
		{
			case EnemyType.enemy1:
				enemyManage.queEnemy1.Enqueue(gameObject);
				break;
			case EnemyType.enemy2:
				enemyManage.queEnemy2.Enqueue(gameObject);
				break;
			case EnemyType.enemy3:
				enemyManage.queEnemy3.Enqueue(gameObject);
				break;
			default:
				break;
		}
		gameObject.SetActive(false);
	}
}
