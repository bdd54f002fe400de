/*
 * Names the three movement states, crouch, walk and run, and marks them serializable.
 */
using System;

[Serializable]
public enum MovementState {
    Crouch,
    Walk,
    Run,
}
