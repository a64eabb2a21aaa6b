using System;

namespace LORNEREX.Mobile.Net
{
    /// <summary>
    /// A description of the content and its maximum time allowed in cache.
    /// </summary>
    /// <typeparam name="T">Underlying content type.</typeparam>
    public sealed class ContentTimeToLive<T>
    {
        /// <summary>
        /// Holds the actual content.
        /// </summary>
        private readonly T mContent;

        /// <summary>
        /// Holds the content's TTL.
        /// </summary>
        private readonly TimeSpan mMaximumTimeToLive = TimeSpan.MaxValue;

        /// <summary>
        /// Creates a new instance of the <see cref="ContentTimeToLive"/> type.
        /// </summary>
        /// <param name="content">The content.</param>
        public ContentTimeToLive(T content)
        {
            // This constructor leaves the limit at TimeSpan.MaxValue, so the cache's own lifespan
            // applies.
            mContent = content;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="ContentTimeToLive"/> type.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <param name="maximumTimeToLive">The content's maximum TTL.</param>
        public ContentTimeToLive(T content, TimeSpan maximumTimeToLive)
        {
            // The limit is not validated; a negative or zero value shortens the cache lifespan
            // accordingly.
            mContent = content;
            // Stores the content's own lifespan limit.
            mMaximumTimeToLive = maximumTimeToLive;
        }

        /// <summary>
        /// Retrieved the content.
        /// </summary>
        public T Content
        {
            // Returns the content as given.
            get { return mContent; }
        }

        /// <summary>
        /// Retrieves the maximum time the content should be made live for.
        /// </summary>
        /// <remarks>
        /// <para>The overall content availability will be computed as the minimum time between the time specified in this relationship and the cache's TTL.</para>
        /// <para>The default value is <see cref="TimeSpan.MaxValue">max time to live</see>.</para>
        /// </remarks>
        public TimeSpan MaximumTimeToLive
        {
            // The cache uses the smaller of this and its own lifespan.
            get { return mMaximumTimeToLive; }
        }
    }
}
