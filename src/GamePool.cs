using UnityEngine;

public class GamePool : MonoBehaviour {
    /// <summary>
    /// Puts the object away: hidden, under the pool.
    /// </summary>
    public void Despawn(Transform tf)
    {
        tf.gameObject.SetActive(false);
        tf.SetParent(transform, false);
    }
}
