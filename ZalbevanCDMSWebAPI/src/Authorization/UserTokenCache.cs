/*
 * Keeps logged-in user objects in a process-wide MemoryCache keyed by token, with the absolute
 * expiry set to DateTimeOffset.MaxValue. GetItem fills a miss by asking the resolved
 * IAccountService to validate the token and caching any non-null result, and one lock serializes
 * every add, remove and lookup.
 */
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.Service.Account;
using System;
using System.Collections.Generic;
using System.Runtime.Caching;
using System.Web;
using System.Web.Http;

namespace Zalbevan.CDMS.WebAPI.Authorization
{
	public static class UserTokenCache
	{
		static MemoryCache cache = new MemoryCache("UserTokens");
		private static readonly object padlock = new object();
		public static void AddItem(string key, object value)
		{
			lock (padlock)
			{
				cache.Add(key, value, DateTimeOffset.MaxValue);
			}
		}

		public static void RemoveItem(string key)
		{
			lock (padlock)
			{
				cache.Remove(key);
			}
		}

		public static object GetItem(string key)
		{
			lock (padlock)
			{
				if (cache[key] == null)
				{
					LoggedInAPIUser loggedInUser = (System.Web.Http.GlobalConfiguration.Configuration.DependencyResolver.GetService(typeof(IAccountService)) as IAccountService).ValidateToken(key);

					if (loggedInUser != null)
					{
						// AddItem takes padlock again, which is allowed because a C# lock can be
						// re-entered by the thread that holds it.
						AddItem(key, loggedInUser);
					}
				}

				return cache[key];
			}
		}
	}
}
