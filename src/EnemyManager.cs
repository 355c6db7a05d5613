/*
 * Spawns enemies and coins from per-type object pools. Each spawn dequeues an inactive object and
 * reactivates it, or instantiates a prefab under the enemy or coin container when the queue is
 * empty, and the handlers enqueue themselves again when disabled. SpawEnemyForLevel picks one
 * spawn point for the level and repeats SpawnEnemyGroup on a timer. ClearStage stops the timers
 * and returns every active object to the pools. startPos must be set by SpawEnemyForLevel before
 * any SpawnEnemy or SpawnCoin call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyManager : SingletonMono<EnemyManager>
{
	public Transform spawnPositions;
	public List<GameObject> lstEnemy;
	public GameObject coin;
	public float speed;
	public Transform enemyContain;
	public Transform coinContain;
	public Queue<GameObject> queCoin;
	public Queue<GameObject> queEnemy1;
	public Queue<GameObject> queEnemy2;
	public Queue<GameObject> queEnemy3;
	float timeDelay;
	Transform startPos;
	int enemyIndex;
	GameObject go;
	int amount;
	float scale;
	Vector3 coinScale = new Vector3(0.5f, 0.5f, 0);
	void Start()
	{
		queEnemy1 = new Queue<GameObject>();
		queEnemy2 = new Queue<GameObject>();
		queEnemy3 = new Queue<GameObject>();
		queCoin = new Queue<GameObject>();
	}

	// Update is called once per frame
	void Update()
	{

	}
	public void WaitSpawnCoin()
	{
		Invoke("SpawnCoin", 5);
	}
	public void SpawEnemyForLevel()
	{
		// The delay is drawn once per level, so every group in that level arrives at the same
		// interval of 1 to 2 s, after a first wait of 2 s.
		timeDelay = Random.Range(1f, 2f);
		startPos = spawnPositions.GetChild(Random.Range(0, spawnPositions.childCount));
		InvokeRepeating("SpawnEnemyGroup", 2, timeDelay);
	}
	void SpawnEnemyGroup()
	{
		amount = 4;
		for (int i = 0; i < amount; i++)
		{
			SpawnEnemy();
		}
		// The integer range yields 0 to 9, so only 9 passes, giving a one-in-ten chance of a coin
		// per group.
		if (Random.Range(0, 10) > 8)
		{
			SpawnCoin();
		}
	}

	public void SpawnCoin()
	{
		GameObject go;
		if (queCoin.Count > 0)
		{
			go = queCoin.Dequeue();
			go.SetActive(true);
		}
		else
		{
			go = Instantiate(coin);
			go.transform.SetParent(coinContain);
			go.transform.localScale = coinScale;
		}
		go.GetComponent<CoinHandler>().posType = startPos.GetComponent<PositionEnemyType>().type;
		go.transform.position = startPos.position + new Vector3(Random.Range(-200, 200), Random.Range(-200, 200), 0);
		// The coin takes the speed left in the field by the most recent SpawnEnemy call.
		go.GetComponent<CoinHandler>().speed = speed;
	}

	public void ClearStage()
	{
		CancelInvoke("SpawnEnemyGroup");
		foreach (Transform item in enemyContain)
		{
			if (item.gameObject.activeSelf)
				item.GetComponent<EnemyHandler>().DisableObj();
		}
		foreach (Transform coin in coinContain)
		{
			// Inactive coins are already queued too.
			if (coin.gameObject.activeSelf)
				coin.GetComponent<CoinHandler>().DisableObj();
		}
		// Also cancels a coin still pending from WaitSpawnCoin.
		CancelInvoke();
	}
	public void SpawnEnemy()
	{
		// The integer range gives each enemy 300 to 899 units per second, and the value stays in
		// the field for SpawnCoin.
		speed = Random.Range(300, 900);
		enemyIndex = Random.Range(0, lstEnemy.Count);
		// Indices 0, 1 and 2 of lstEnemy map to the three queues, while DisableObj later picks the
		// queue by EnemyType, not by this index.
		switch (enemyIndex)
		{
			case 0:
				{
					if (queEnemy1.Count > 0)
					{
						go = queEnemy1.Dequeue();
						go.SetActive(true);
					}
					else
					{
						go = Instantiate(lstEnemy[enemyIndex]);
						go.transform.SetParent(enemyContain);
						go.transform.localScale = Vector3.one;
					}
				}
				break;
			case 1:
				{
					if (queEnemy2.Count > 0)
					{
						go = queEnemy2.Dequeue();
						go.SetActive(true);
					}
					else
					{
						go = Instantiate(lstEnemy[enemyIndex]);
						go.transform.SetParent(enemyContain);
						go.transform.localScale = Vector3.one;
					}
				}
				break;
			case 2:
				{
					if (queEnemy3.Count > 0)
					{
						go = queEnemy3.Dequeue();
						go.SetActive(true);
					}
					else
					{
						go = Instantiate(lstEnemy[enemyIndex]);
						go.transform.SetParent(enemyContain);
						go.transform.localScale = Vector3.one;
					}
				}
				break;
			default:
				break;
		}

		go.GetComponent<EnemyHandler>().posType = startPos.GetComponent<PositionEnemyType>().type;
		go.GetComponent<EnemyHandler>().speed = speed;

		// Values 3 to 9 pass, so 7 of 10 enemies get the standard 1.7 scale and the rest a random
		// scale from 1.3 to 2.
		if (Random.Range(0, 10) > 2)
			scale = 1.7f;
		else
			scale = Random.Range(1.3f, 2);
		go.transform.localScale = new Vector3(scale, scale, 1);
		// The spread is wide along the edge the enemies enter from: top and bottom points spread
		// 1000 units sideways, left and right points 1200 up and down, and diagonal points only
		// 100 across.
		if (startPos.GetComponent<PositionEnemyType>().type == PosType.bottom || startPos.GetComponent<PositionEnemyType>().type == PosType.top)
			go.transform.position = startPos.position + new Vector3(Random.Range(-1000, 1000), Random.Range(-300, 300), 0);
		else if (startPos.GetComponent<PositionEnemyType>().type == PosType.left || startPos.GetComponent<PositionEnemyType>().type == PosType.right)
			go.transform.position = startPos.position + new Vector3(Random.Range(-300, 300), Random.Range(-1200, 1200), 0);
		else
			go.transform.position = startPos.position + new Vector3(Random.Range(-100, 100), Random.Range(-1200, 1200), 0);
	}
}
