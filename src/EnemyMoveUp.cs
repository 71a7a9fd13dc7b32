using UnityEngine;

public class EnemyMoveUp : MonoBehaviour {
    Vector3 startPos;

    // Update is called once per frame
    void Update () {
        if(Singleton<Player>.Instance.transform.position.y < transform.position.y + 1.5f)
            transform.position += (new Vector3(0, .35f, 0) * Time.deltaTime);
    }
}
