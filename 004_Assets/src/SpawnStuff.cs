/*
 * Builds a character by merging the skinned meshes of a Body and a Head prefab into one hidden
 * template under the "Cache" object. Start then clones that template under "CharacterNode",
 * attaches an optional accessory to its Head child and activates it. SetupCached also copies
 * physics, navigation and animation components from an instance of Prefab onto the template. It
 * remaps the combined bone list by name onto the body's own skeleton, then destroys the temporary
 * source instances.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnStuff : MonoBehaviour
{
    public GameObject Prefab;
    public GameObject Body;
    public GameObject Head;
    public GameObject Accesoir;
    /// <summary>
    /// Inactive template with combined meshes, built by SetupCached and cloned by Start.
    /// </summary>
    private GameObject Cached;

	// Use this for initialization
	void Start ()
    {
        SetupCached();

        // Cloning the inactive template gives an inactive copy, so the accessory is attached
        // before the character is activated at the end of Start.
        GameObject newCharacter = GameObject.Instantiate(Cached);
        // GameObject.Find returns only active objects; without an active object named
        // CharacterNode this is null and Start throws.
        GameObject charNode = GameObject.Find("CharacterNode");
        Transform instanceTransform = charNode.transform;
        Transform charTransform = newCharacter.transform;
        charTransform.parent = instanceTransform;

        if (Accesoir != null)
        {
            GameObject hat = GameObject.Instantiate(Accesoir);
            // FindChild searches only the direct children of the new character for one named Head.
            hat.transform.parent = newCharacter.transform.FindChild("Head");
            hat.transform.localPosition = Vector4.zero;
            hat.transform.localRotation = Quaternion.identity;
        }

        newCharacter.SetActive(true);
    }

    private void SetupCached()
    {
        // As with CharacterNode, an active object named Cache must exist.
        GameObject cache = GameObject.Find("Cache");
        Transform cacheTransform = cache.transform;

        // Body
        GameObject charPrefab = GameObject.Instantiate(Prefab);
        GameObject clonedBody = GameObject.Instantiate(Body);
        Transform clonedBodyTransform = clonedBody.transform;
        clonedBodyTransform.parent = cacheTransform;
        // The Prefab instance serves only as a component source and is destroyed at the end of
        // this method.
        CopyPrefabToTarget(charPrefab, clonedBody);

        //Head
        GameObject clonedHead = GameObject.Instantiate(Head);

        //Combine
        Renderer[] bodyRenderers = clonedBody.GetComponentsInChildren<Renderer>();
        Renderer[] headRenderers = clonedHead.GetComponentsInChildren<Renderer>();

        bool hasLODs = clonedBody.GetComponent<LODGroup>() != null;

        int length = bodyRenderers.Length;
        // Renderers are paired by index, so the head needs at least as many renderers as the body.
        // Each pair must be a SkinnedMeshRenderer, or the as casts yield null and the loop throws.
        for (int i = 0; length > i; i++)
        {
            SkinnedMeshRenderer clonedBodyRederer = (bodyRenderers[i] as SkinnedMeshRenderer);   
            SkinnedMeshRenderer clonedHeadRenderer = (headRenderers[i] as SkinnedMeshRenderer);

            // Copy Bones Collection
            List<Transform> bones = new List<Transform>();
            // Body bones come before head bones, the same order as the two meshes in the combine
            // below.
            bones.AddRange(clonedBodyRederer.bones);
            bones.AddRange(clonedHeadRenderer.bones);

            Mesh myCombine = new Mesh();
            CombineInstance[] combines = new CombineInstance[2];
            combines[0].mesh = clonedBodyRederer.sharedMesh;
            combines[1].mesh = clonedHeadRenderer.sharedMesh;
            combines[0].subMeshIndex = 0;
            combines[1].subMeshIndex = 0;
            // Identity matrices keep both meshes in their own mesh space, and only submesh 0 of
            // each is taken. By default CombineMeshes merges them into a single submesh.
            combines[0].transform = Matrix4x4.identity;
            combines[1].transform = Matrix4x4.identity;
            myCombine.CombineMeshes(combines);
            clonedBodyRederer.sharedMesh = myCombine;

            // Map Bones
            Transform[] new_bones = new Transform[bones.Count];
            for (int x = 0; bones.Count > x; x++)
            {
                // Each bone is remapped by name to the first match under the cloned body, so head
                // bones bind to the body skeleton; a name with no match leaves a null entry.
                new_bones[x] = FindNodeRecursive(clonedBodyTransform, bones[x].name);
            }
            clonedBodyRederer.bones = new_bones;
        }
        
        if (hasLODs)
        {
            LODGroup myLODGrp = clonedBody.GetComponent<LODGroup>();
            // Bounds are recalculated because the body renderers now hold the larger combined
            // meshes.
            myLODGrp.RecalculateBounds();
        }

        // Clean Up
        Destroy(clonedHead);
        Destroy(charPrefab);

        // Be ready to go!
        clonedBody.SetActive(false);
        Cached = clonedBody;
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Depth-first search that checks the node itself, then each child subtree in order, returning
    /// the first transform with the name, or null. For example, with Root &gt; Spine &gt; Head,
    /// searching for Head from Root visits Root, Spine, Head.
    /// </summary>
    public static Transform FindNodeRecursive(Transform _base, string _name)
    {
        if (_base.name == _name)
        {
            return _base;
        }
        int count = _base.childCount;
        Transform child = null;
        for (int i = 0; count > i; i++)
        {
            child = FindNodeRecursive(_base.GetChild(i), _name);
            if (child != null)
                return child;
        }

        return null;
    }

    private void SanitizeGameObject(GameObject pre_fab)
    {
        // Strip the children and the LOD group
        Transform Ttransform = pre_fab.transform;
        int scount = Ttransform.childCount;

        Transform[] toRemove = new Transform[scount];
        for (int i = 0; scount > i; i++)
        {
            toRemove[i] = Ttransform.GetChild(i);
        }
        foreach (var child in toRemove)
        {
            Destroy(child.gameObject);
        }

        LODGroup lodGrp = pre_fab.GetComponent<LODGroup>();
        if (lodGrp != null)
        {
            DestroyImmediate(lodGrp);
        }
    }

    private void CopyCapsuleCollider(CapsuleCollider _source, GameObject _dest)
    {
        CapsuleCollider capsuleCol = _dest.AddComponent<CapsuleCollider>();
        capsuleCol.center = _source.center;
        capsuleCol.radius = _source.radius;
        capsuleCol.height = _source.height;
        capsuleCol.direction = _source.direction;
    }

    private void CopyRigidbody(Rigidbody _source, GameObject _dest)
    {
        Rigidbody linear = _dest.AddComponent<Rigidbody>();
        linear.mass = _source.mass;
        linear.drag = _source.drag;
        linear.angularDrag = _source.angularDrag;
        linear.useGravity = _source.useGravity;
        linear.isKinematic = _source.isKinematic;
        linear.interpolation = _source.interpolation;
        linear.collisionDetectionMode = _source.collisionDetectionMode;
        linear.constraints = _source.constraints;
    }

    private void CopyNavMeshAgent(NavMeshAgent _source, GameObject _dest)
    {
        NavMeshAgent component = _dest.AddComponent<NavMeshAgent>();
        component.radius = _source.radius;
        component.speed = _source.speed;
        component.acceleration = _source.acceleration;
        component.angularSpeed = _source.angularSpeed;
        component.stoppingDistance = _source.stoppingDistance;
        component.autoTraverseOffMeshLink = _source.autoTraverseOffMeshLink;
        component.autoBraking = _source.autoBraking;
        component.autoRepath = _source.autoRepath;
        component.height = _source.height;
        component.baseOffset = _source.baseOffset;
        component.obstacleAvoidanceType = _source.obstacleAvoidanceType;
        component.avoidancePriority = _source.avoidancePriority;
        component.areaMask = _source.areaMask;
    }

    private void CopyAnimator(Animator _source, Animator _dest)
    {
        // Unlike the other copy helpers, this one sets an existing Animator instead of adding one.
        _dest.runtimeAnimatorController = _source.runtimeAnimatorController;
        _dest.avatar = _source.avatar;
        _dest.applyRootMotion = _source.applyRootMotion;
        _dest.updateMode = _source.updateMode;
        _dest.cullingMode = _source.cullingMode;
    }

    /// <summary>
    /// A CapsuleCollider, Rigidbody and NavMeshAgent are always added to the destination, so the
    /// source must carry all three. The two controller types copy through their own static Copy
    /// methods, and the Animator is copied only when both objects already have one.
    /// </summary>
    private void CopyPrefabToTarget(GameObject _source, GameObject _dest)
    {
        // Capsule Collider
        CapsuleCollider capsuleColSource = _source.GetComponent<CapsuleCollider>();
        CopyCapsuleCollider(capsuleColSource, _dest);    
        
        // Rigid Body
        Rigidbody linearSrc = _source.GetComponent<Rigidbody>();
        CopyRigidbody(linearSrc, _dest);

        // NavMeshAgent
        NavMeshAgent NavSrc = _source.GetComponent<NavMeshAgent>();
        CopyNavMeshAgent(NavSrc, _dest);

        // Animator Data Controller
        AnimatorDataController animatorDataSrc = _source.GetComponent<AnimatorDataController>();
        AnimatorDataController.Copy(animatorDataSrc, _dest);

        // Animation Controller
        AnimationController animationSrc = _source.GetComponent<AnimationController>();
        AnimationController.Copy(animationSrc, _dest);

        // Animator
        Animator animatorSrc = _source.GetComponent<Animator>();
        Animator animatorDest = _dest.GetComponent<Animator>();
        if (animatorSrc != null && animatorDest != null)
            CopyAnimator(animatorSrc, animatorDest);
    }
}
