using System;
using System.Threading;
using LORNEREX.Mobile.Net;
using Xunit;

namespace Acier.Tests.LORNEREXMobileNet
{
	public sealed class CacheTests
	{
		[Fact]
		public void EntryIsFetchedAgainAfterItsTimeToLive()
		{
			int fetches = 0;
			var cache = new Cache<int>(TimeSpan.FromMilliseconds(300),
				(callback, state, scheduler) =>
				{
					var fetch = new AsyncValueResult<ContentTimeToLive<int>, object>(null, callback, state, scheduler);
					fetch.Complete(new ContentTimeToLive<int>(++fetches), false);
					return fetch;
				},
				asyncResult => AsyncValueResult<ContentTimeToLive<int>, object>.Verify(asyncResult).Result);

			Assert.Equal(1, cache.EndRead(cache.BeginRead(null, null, null)));
			// Still within the time to live, so the cached value is returned and no second fetch
			// runs.
			Assert.Equal(1, cache.EndRead(cache.BeginRead(null, null, null)));
			// The wait of 400 ms is longer than the 300 ms time to live, so this read must fetch
			// again and sees 2.
			Thread.Sleep(400);
			Assert.Equal(2, cache.EndRead(cache.BeginRead(null, null, null)));
		}

		[Fact]
		public void FetchThatFailsToStartFailsTheReadAndTheNextReadFetchesAgain()
		{
			int fetches = 0;
			var cache = new Cache<int>(TimeSpan.FromMinutes(1),
				(callback, state, scheduler) =>
				{
					if (++fetches == 1)
						throw new InvalidOperationException("no network");
					var fetch = new AsyncValueResult<ContentTimeToLive<int>, object>(null, callback, state, scheduler);
					fetch.Complete(new ContentTimeToLive<int>(fetches), false);
					return fetch;
				},
				asyncResult => AsyncValueResult<ContentTimeToLive<int>, object>.Verify(asyncResult).Result);

			// The fetch throws while starting; the exception must reach the caller instead of a
			// value.
			Assert.Throws<InvalidOperationException>(() => cache.EndRead(cache.BeginRead(null, null, null)));
			var read = cache.BeginRead(null, null, null);
			// Waits for the read to complete before calling EndRead.
			Assert.True(read.AsyncWaitHandle.WaitOne(5000));
			// 2 shows that the failed start still counted as a fetch and that no result was cached
			// from it.
			Assert.Equal(2, cache.EndRead(read));
		}
	}
}
