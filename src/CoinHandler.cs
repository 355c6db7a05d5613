/*
 * Moves a coin each frame along a direction chosen by its spawn side, teleports it to a random
 * spot every five seconds while active, and on contact with the object named "Player" plays a
 * sound, adds one to the total and hands the coin back to a queue on EnemyManager before
 * deactivating it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoinHandler : MonoBehaviour
{
    public PosType posType;

    public float speed;

    private void OnEnable()
    {
        StartCoroutine(WaitDisable());
    }

    /// <summary>
    /// Restarts itself after each wait, so relocation repeats until the object is deactivated,
    /// which stops its coroutines; OnEnable starts it again.
    /// </summary>
    IEnumerator WaitDisable()
    {
        yield return new WaitForSeconds(5.0f);
        // Integer Random.Range excludes the upper bound, so x falls in -450..449 and y in
        // -670..669.
        this.transform.localPosition = new Vector3(Random.Range(-450, 450), Random.Range(-670, 670), 0);
        StartCoroutine(WaitDisable());
    }

    public void DisableObj()
    {
        // The coin is enqueued before deactivation so it can be reused later.
        EnemyManager.Instance.queCoin.Enqueue(this.gameObject);
        this.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // Each side moves the coin toward the opposite side; for example speed 100 at deltaTime
        // 0.02 moves it 2 units per frame.
        switch (posType)
        {
            case PosType.top:
                this.gameObject.transform.Translate(Vector3.down * Time.deltaTime * speed);
                break;
            case PosType.bottom:
                this.gameObject.transform.Translate(Vector3.up * Time.deltaTime * speed);
                break;
            case PosType.left:
                this.gameObject.transform.Translate(Vector3.right * Time.deltaTime * speed);
                break;
            case PosType.right:
                this.gameObject.transform.Translate(Vector3.left * Time.deltaTime * speed);
                break;
            // Diagonal vectors are not normalized, so corner coins move about 1.41 times faster
            // than side coins.
            case PosType.topright:
                this.gameObject.transform.Translate(new Vector3(-1, -1, 0) * Time.deltaTime * speed);
                break;
            case PosType.bottomright:
                this.gameObject.transform.Translate(new Vector3(-1, 1, 0) * Time.deltaTime * speed);
                break;
            case PosType.topleft:
                this.gameObject.transform.Translate(new Vector3(1, -1, 0) * Time.deltaTime * speed);
                break;
            case PosType.bottomleft:
                this.gameObject.transform.Translate(new Vector3(1, 1, 0) * Time.deltaTime * speed);
                break;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Matches by exact object name, not by tag or component.
        if (other.gameObject.name.Equals("Player"))
        {
            SoundManager.Instance.PlayCoin();
            GameManager.Instance.Total++;
            DisableObj();
        }
    }
}
