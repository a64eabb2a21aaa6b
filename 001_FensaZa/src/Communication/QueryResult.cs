/*
 * Status and progress of a request; setting any status other than InProgress forces progress to 1,
 * so a finished result reads 100% when it is created.
 */
using System;

namespace FensaZa.Communication
{
    public class RequestResult
    {
        public enum Status
        {
            InProgress,
            Suceeded,
            Failed,
            /// <summary>
            /// Aliases share values: Processing equals InProgress, and Success and Succeeded equal
            /// Suceeded.
            /// </summary>
            Processing = InProgress,
            Success = Suceeded,
            Succeeded = Suceeded
        }

        public RequestResult(Status _status = Status.InProgress, float _progress = 0.0f)
        {
            // Progress is stored before the status so the forced 1.0 for a finished status is not
            // overwritten: new QueryResult(Status.Suceeded, 0.0f) ends with Progress 1.0.
            m_progress = _progress;
            RequestStatus = _status;
        }

        private float m_progress;
        public float Progress
        {
            get { return m_progress; }
            set { m_progress = value; }
        }

        private Status m_status;
        public Status RequestStatus
        {
            get { return m_status; }
            private set
            {
                m_status = value;
                //Force progress to 100%
                if (m_status != Status.InProgress)
                {
                    m_progress = 1.0f;
                }
            }
        }

        public bool IsCompleted
        {
            get
            {
                return RequestStatus != Status.InProgress;
            }
        }
        public bool Suceeded
        {
            get
            {
                return RequestStatus == Status.Suceeded;
            }
        }
        public bool Failed
        {
            get { return RequestStatus == Status.Failed; }
        }

        public void SetSuccess()
        {
            RequestStatus = Status.Suceeded;
        }

        public void SetFailed()
        {
            RequestStatus = Status.Failed;
        }

        public override string ToString()
        {
            // Progress is shown with four decimals, for example "QueryResult: Suceeded, 1.0000".
            return string.Format("{0}: {1}, {2}", GetType().Name, RequestStatus, m_progress.ToString("F4"));
        }
    }

    public class QueryResult : RequestResult
    {
        public QueryResult(Status _status = Status.InProgress, float _progress = 0.0f):base(_status, _progress)
        {
        }
    }
}
