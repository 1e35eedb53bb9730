/*
 * Marks visitors as having downloaded a file: while subscribed, each request whose URL contains
 * the model's path adds it to a cookie, which IsMatch then searches.
 */
using System;
using System.Linq;
using EPiServer.Personalization;
using EPiServer.Personalization.VisitorGroups;
using System.Web;
using System.Security.Principal;

namespace CriteriaPack.DownloadCriterion.EPiServer.Personalization
{
    [VisitorGroupCriterion(DisplayName = "Downloaded file", Category = "URL Criteria")]
    public class DownloadCriterion : CriterionBase<DownloadModel>
    {
        public override bool IsMatch(IPrincipal principal, HttpContextBase httpContext)
        {
            // Checking for null first avoids reading Value of a missing cookie; this Contains test
            // is case-sensitive, unlike the URL test.
            return httpContext.Request.Cookies["EPi:DownloadedFile"] != null &&
                httpContext.Request.Cookies["EPi:DownloadedFile"].Value.Contains(Model.VirtualPath);
        }

        public override void Subscribe(ICriterionEvents criterionEvents)
        {
            criterionEvents.StartRequest += criterionEvents_StartRequest;
        }

        void criterionEvents_StartRequest(object sender, CriterionEventArgs e)
        {
            // Both sides are lowercased, so a URL with /Files/A.PDF matches a path of
            // /files/a.pdf.
            if (e.HttpContext.Request.Url.ToString().ToLower().Contains(Model.VirtualPath.ToLower()))
            {
                var cookie = e.HttpContext.Request.Cookies["EPi:DownloadedFile"];

                if (cookie == null)
                    cookie = new HttpCookie("EPi:DownloadedFile");

                cookie.Expires = DateTime.Now.AddMonths(1);
                // Every matching request appends again: a cookie holding a.pdf; becomes
                // a.pdf;b.pdf;, and repeated visits add duplicates.
                cookie.Value += Model.VirtualPath + ";";

                e.HttpContext.Response.AppendCookie(cookie);
            }
        }

        public override void Unsubscribe(ICriterionEvents criterionEvents)
        {
            criterionEvents.StartRequest -= criterionEvents_StartRequest;
        }
    }
}
