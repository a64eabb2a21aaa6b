/*
 * Serializable record grouping an off-mesh link with its start and end transforms and its meta
 * object, all assigned by the constructor.
 */
using System;
using UnityEngine;

namespace SolraDor.Torbevo
{
    [Serializable]
    public class LinkData
    {
        public OffMeshLink Link;
        public Transform Start, End;
        public global::OffMeshLinkMeta Meta;

        public LinkData(OffMeshLink _link, Transform _start, Transform _end, global::OffMeshLinkMeta _meta)
        {
            Link = _link;
            Start = _start;
            End = _end;
            Meta = _meta;
        }
    }
}
