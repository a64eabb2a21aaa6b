/*
 * Request that reports progress and its final result to a callback together with a typed model.
 */
namespace FensaZa.Communication
{
    public class Query<T> : Request where T: Model
    {
        public delegate void TQueryCallback(QueryResult _result, T _type);

        public Query(TQueryCallback _callback, Params _param)
            : base(_param)
        {
            QueryCallback = _callback;
            Ended = false;
        }

        public TQueryCallback QueryCallback { get; private set; }
        public bool Ended { get; private set; }

        public void EndRead(RequestResult _result, T _type)
        {
            // The result must actually be a QueryResult or this cast throws; Ended is set only
            // after the callback returns.
            QueryCallback((QueryResult)_result, _type);
            Ended = true;
        }

        public void Progress(float _progress)
        {
            // Progress reports carry no model.
            QueryCallback(new QueryResult(RequestResult.Status.InProgress, _progress), null);
        }
    }
}
