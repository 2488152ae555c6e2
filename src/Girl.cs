using UnityEngine;

// Stands and is afraid as the boy does, on her own Animator.
public class Girl : Boy {
}
