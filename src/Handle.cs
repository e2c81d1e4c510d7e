/*
 * Each frame puts this rigidbody DistanceToCenter units from _parentTransform, toward
 * _oppositeTransform. For example, parent (0,0) and opposite (4,3) give (1.064, 0.798).
 */
using UnityEngine;

public class Handle : MonoBehaviour
{
    [SerializeField] 
    private Transform _parentTransform;
    [SerializeField]
    private Transform _oppositeTransform;
    
    public float DistanceToCenter = 1.33f;

    private Rigidbody2D _rigidbody2D;

    private void Start()
    {
        _rigidbody2D = GetComponent<Rigidbody2D>();
    }

    private void Update()
    {
        var movement = (Vector2) _parentTransform.position + ((Vector2) _oppositeTransform.position - (Vector2) _parentTransform.position).normalized * DistanceToCenter;
        _rigidbody2D.MovePosition(movement);
    }
}
