namespace Ionic.Zlib
{
    /// <summary> Describes the current state of a compression operation.</summary>
    internal enum BlockState
    {
        /// <summary>
        /// Indicates that more input is needed to produce more output. 
        /// </summary>
        NeedMore = 0,     // block not completed, need more input or more output

        /// <summary>
        /// Indicates that the block has been completed.  
        /// </summary>
        BlockDone,        // block flush performed

        /// <summary>
        /// Values run 0 to 3 in declaration order, so inserting a member here would shift
        /// FinishDone.
        /// </summary>
        FinishStarted,    // finish started, need only more output at next deflate

        /// <summary>
        /// Finish is done.
        /// </summary>
        FinishDone
    }
}
