/*
 * Adds order to the sorting order of every renderer below this object, but not its own, and
 * refreshes their red-blue effects.
 */
using UnityEngine;

public class SortOrderParent : MonoBehaviour
{

        public int order;
		public bool dontDestroy = false;

        void Start ()
        {
                Traverse(transform);
				if (!dontDestroy) {
						Destroy (this);
				}
        }

        /// <summary>
        /// The new value is added on top of the old one: order 2 at Start followed by
        /// ChangeOrder(3) takes a child from 0 to 5.
        /// </summary>
        public void ChangeOrder(int order){
            this.order = order;
            Traverse(transform);
        }

        void Traverse (Transform t) {
				foreach(Transform c in t){
						Renderer r = c.GetComponent<Renderer>();
						if(r){
								r.sortingOrder += order;
						}
						
						RedBlueEffect redBlue = c.GetComponent<RedBlueEffect>();
						if(redBlue){
								redBlue.UpdateEffect();
						}
						Traverse (c);
				}
        }
}
