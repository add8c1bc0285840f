/*
 * Spins the object holding an Image around its Z axis by speed degrees each fixed step:
 * counterclockwise for Left, clockwise for Right. For example, speed 5 at 50 fixed steps a second
 * turns 250 degrees a second.
 */
using UnityEngine;
using UnityEngine.UI;

public class CircleLoadingIndicator : MonoBehaviour
{
    enum RotationDirection
    {
        Left,
        Right,
    }

    private Image loading;

    [SerializeField]
    private RotationDirection direction = RotationDirection.Right;

    [SerializeField]
    private int speed = 5;

    void Start()
    {
        loading = GetComponent<Image>();
    }

    void FixedUpdate()
    {
        int directionMultiplayer = direction == RotationDirection.Left ? 1 : -1;
        loading.transform.Rotate(0, 0, directionMultiplayer * speed);
    }
}
