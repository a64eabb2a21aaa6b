/*
 * Enumerations that name the parameter types, actions and conditions of crowd behaviour trees.
 * EParametersType starts at Invalid = 0, so default(EParametersType) is Invalid, while the other
 * enums start at a real member, so their default is that member, such as SetSpeed or Stop.
 */
namespace Assets.Scripts.Crowd
{
    public enum EParametersType
    {
        Invalid = 0,
        FloatParameters,
        IntParameters,
        BoolParameters,
        StringParameters,
        CompareFloatParameters,
        CompareIntParameters,
        RandomFloatParameters
    }  
    public enum EActionParameterizedType
    {
        SetSpeed = 0,
        SetRandomSpeed,
    }
    public enum EConditionalParameterizedType
    {
        RandomChance = 0,
        DistanceToNextPathCorner,
        DistanceToNavMeshEdge,
        DistanceToDestination,
        DistanceToClosestNeighbor
    }
    public enum EActionType
    {
        Stop = 0,
        FollowPath,
        Disable,
        FollowCrowdGraph,
        SetDestinationToRandomPoint,
        SetDestinationToNextNode,
        SetDestinationToRandomStation,
        StopAtStation,
        ReactToHotspot,
    }
    public enum EConditionalType
    {
        HasDestination = 0
    }
}
