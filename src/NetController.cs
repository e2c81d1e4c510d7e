/*
 * At startup, builds a chain of rigid bodies between two handle joints, then each frame turns the
 * inner links along it. Awake puts the origin link midway between the handles and spawns an equal
 * half-chain towards each handle. It stores all bodies in links, ordered from handle 1 through the
 * origin to handle 2, and NetBirdCollider reads that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class NetController : MonoBehaviour
{
    public List<Rigidbody2D> links { get; private set; }

    [SerializeField] private DistanceJoint2D _netHandle1;
    [SerializeField] private DistanceJoint2D _netHandle2;
    [SerializeField] private Rigidbody2D _originLink;
    [SerializeField] private GameObject _linkPrefab;
    [SerializeField] private int _linksPerCharacter;
    [SerializeField] private float _initialLengthPerCharacter;

    private void Awake()
    {
        Vector2 origin = _netHandle1.transform.position + (_netHandle2.transform.position - _netHandle1.transform.position) / 2;
        // This is the spacing between spawned links: half the handle distance split into
        // _linksPerCharacter + 1 steps. For example, handles 6 apart with 2 links per side give
        // steps of 1.
        Vector2 offset = (_netHandle2.transform.position - (Vector3)origin) / (_linksPerCharacter + 1);

        _originLink.transform.position = origin;
        links = new List<Rigidbody2D>() { _netHandle1.GetComponent<Rigidbody2D>() };

        // This half is built outward from the origin towards handle 1, so it is reversed to keep
        // the list ordered from handle 1.
        links.AddRange(Enumerable.Reverse(SpawnHalfChain(_originLink, origin, -offset, _initialLengthPerCharacter / _linksPerCharacter, _netHandle1)));
        links.Add(_originLink);

        links.AddRange(SpawnHalfChain(_originLink, origin, offset, _initialLengthPerCharacter / _linksPerCharacter, _netHandle2));
        links.Add(_netHandle2.GetComponent<Rigidbody2D>());

        for (int i = 0; i < links.Count; i++)
        {
            links[i].name = "Link " + i;
        }
    }

    /// <summary>
    /// Each new link's joint connects to the body added before it, starting at the origin, and the
    /// handle's joint attaches to the last one. The origin is dropped from the result because Awake
    /// adds it separately.
    /// </summary>
    private List<Rigidbody2D> SpawnHalfChain(Rigidbody2D originLink, Vector2 origin, Vector2 offset, float distance, DistanceJoint2D endPoint)
    {
        List<Rigidbody2D> half = new()
        {
            originLink
        };

        for (int j = 1; j <= _linksPerCharacter; j++)
        {
            var newLink = Instantiate(_linkPrefab, origin + j * offset, Quaternion.identity, transform).GetComponent<DistanceJoint2D>();
            newLink.distance = distance;
            newLink.connectedBody = half.Last();

            half.Add(newLink.GetComponent<Rigidbody2D>());
        }

        endPoint.distance = distance;
        endPoint.connectedBody = half.Last();

        return half.Skip(1).ToList();
    }

    private void Update()
    {
        for (var i = 1; i < links.Count - 1; i++)
        {
            var netPointDir = links[i - 1].position - links[i + 1].position;
            // This sets the link's rotation to the direction from its next neighbour to its
            // previous one. For example, a direction of (1, 0) gives 0 degrees.
            links[i].MoveRotation(Mathf.Atan2(-netPointDir.x, netPointDir.y) * Mathf.Rad2Deg + 90f);
        }
    }

    public DistanceJoint2D GetHandle1() => _netHandle1;
    public DistanceJoint2D GetHandle2() => _netHandle2;
    public Rigidbody2D GetOriginLink() => _originLink;

}
