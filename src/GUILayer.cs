/*
 * Applies the serialized sorting layer and order to this object's renderer at Start, then removes
 * itself unless dontDestroy keeps it for later ChangeOrder calls.
 */
using UnityEngine;

public class GUILayer : MonoBehaviour
{
        public int order;
		public bool dontDestroy = false;
		public string layer = "GUI";

        void Start ()
        {
				GetComponent<Renderer>().sortingLayerName = layer;
				GetComponent<Renderer>().sortingOrder = order;
				if (!dontDestroy) {
						Destroy (this);
				}
        }
        
        public void ChangeOrder(int o){
            GetComponent<Renderer>().sortingOrder = o;
            order = o;
        }
}
