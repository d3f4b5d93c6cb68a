using UnityEngine;
using System.Collections;

/// <summary>
/// A pooled road item that slides left until it leaves the screen and then returns itself to the
/// pool.
/// </summary>
public class DropItemScript : MonoBehaviour
{
    // Track object movement speed
    const int TRACK_SPEED = -400;

    // Track end position
    const float OUT_X = -300f;

    // Environment item instance to move backwards
    private GameObject item = null;

    #region Public methods

    public void drop(string itemId)
    {
        // "oil" picks oil1 or oil2, because the integer Range excludes 3. Any other id must match
        // a child name exactly.
        Transform child = transform.FindChild((itemId.Equals("oil") ? "oil" + Random.Range(1, 3) : itemId));
        item = child != null ? child.gameObject : null;

        // An unknown id activates nothing and starts no movement, so the instance is not recycled
        // here.
        if (item != null)
        {
            item.SetActive(true);
            StartCoroutine("moveItem");
        }
    }

    #endregion

    #region Coroutines

    // Moves the item backwards
    private IEnumerator moveItem()
    {
        // Moves the whole drop object rather than the child, at 400 units per second, until its
        // world x is at or below -300.
        while (transform.position.x > OUT_X)
        {
            transform.Translate(TRACK_SPEED * Time.deltaTime, 0, 0);
            yield return null;
        }

        item.SetActive(false);
        // Return the instance to the pool
        this.Recycle();
    }

    #endregion
}
