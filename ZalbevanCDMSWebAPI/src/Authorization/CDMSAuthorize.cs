/*
 * Gates Web API actions by a per-menu, per-action permission found through the caller's bearer
 * token. Each attribute instance holds one menu and one action. On a request it takes the
 * Authorization header, strips "Bearer " and looks the token up in UserTokenCache. It then picks
 * the permission row whose MenuCode equals the menu's enum name and checks the flag for the
 * action. If any step finds nothing, the request is denied and answered with a JSON failure body
 * instead of running the action.
 */
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository;
using Zalbevan.CDMS.Service.Account;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.Caching;
using System.Web.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Dependencies;
using System.Web.Script.Serialization;

namespace Zalbevan.CDMS.WebAPI.Authorization
{
    /// <summary>
    /// The base AuthorizeAttribute user and role checks are never invoked here, so only the menu
    /// permission flags decide access.
    /// </summary>
    public class CDMSAuthorize : AuthorizeAttribute
    {
        private AppMenu MenuItem;
        private ActionEnum ActionItem;
        public CDMSAuthorize(AppMenu menuItem, ActionEnum actionItem)
        {
            MenuItem = menuItem;
            ActionItem = actionItem;
        }

        public override void OnAuthorization(HttpActionContext actionContext)
        {
            bool isAuthorized = false;
            // A request with no Authorization header gets an empty token and is denied, while a
            // header of "Bearer abc" yields the token "abc".
            string token = actionContext.Request.Headers.Any(x => x.Key == "Authorization") ? actionContext.Request.Headers.Where(x => x.Key == "Authorization").FirstOrDefault().Value.SingleOrDefault().Replace("Bearer ", "") : "";
            if (!string.IsNullOrWhiteSpace(token))
            {
                LoggedInAPIUser appUser = (LoggedInAPIUser)UserTokenCache.GetItem(token);
                if (appUser != null && appUser.UserPermissions != null && appUser.UserPermissions.Any())
                {
                    // When several rows share the same MenuCode, only the first one is consulted.
                    UserPermission up = appUser.UserPermissions.Where(x => x.MenuCode == MenuItem.ToString()).FirstOrDefault();
                    if (up != null)
                    {
                        // Flags are upper-cased before comparing, so "y" and "Y" both grant
                        // access, and an ActionItem with no matching case leaves the request
                        // denied.
                        switch (ActionItem)
                        {
                            case ActionEnum.View:
                                if (up.CanView.ToUpper() == "Y")
                                    isAuthorized = true;
                                break;
                            case ActionEnum.Add:
                                if (up.CanAdd.ToUpper() == "Y")
                                    isAuthorized = true;
                                break;
                            case ActionEnum.Update:
                                if (up.CanUpdate.ToUpper() == "Y")
                                    isAuthorized = true;
                                break;
                            case ActionEnum.Delete:
                                if (up.CanDelete.ToUpper() == "Y")
                                    isAuthorized = true;
                                break;
                            case ActionEnum.Print:
                                if (up.CanPrint.ToUpper() == "Y")
                                    isAuthorized = true;
                                break;
                        }
                    }
                }
            }

            if (!isAuthorized)
            {
                Response output = new Response();
                output.Text = string.Empty;
                output.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, ResponseMessage.Unauthorized);
                var serialize = new JavaScriptSerializer();
                string jsonData = serialize.Serialize(output);

                // Setting actionContext.Response stops the pipeline before the action runs. The
                // status stays at HttpResponseMessage's default of 200 OK, so callers detect the
                // denial from the Type field of the JSON body.
                HttpResponseMessage resp = new HttpResponseMessage()
                {
                    Content = new StringContent(jsonData)
                };
                resp.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                actionContext.Response = resp;
            }
        }
    }
}
