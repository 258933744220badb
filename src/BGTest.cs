/*
 * An empty UIComponent subclass that adds no fields or behavior.
 */
using UnityEngine;

public class BGTest : UIComponent {
    


}
