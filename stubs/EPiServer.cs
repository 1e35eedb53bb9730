// Stand-in for the EPiServer CMS, which no registry serves.
using System;
using System.Security.Principal;
using System.Web;

namespace EPiServer.Data
{
    public class Identity { }
}

namespace EPiServer.Personalization.VisitorGroups
{
    public class VisitorGroupCriterionAttribute : Attribute
    {
        public string DisplayName { get; set; }
        public string Category { get; set; }
    }

    public class DojoWidgetAttribute : Attribute { }

    public interface ICriterionModel { }

    public abstract class CriterionModelBase : ICriterionModel
    {
        public abstract ICriterionModel Copy();

        protected ICriterionModel ShallowCopy()
        {
            return (ICriterionModel)MemberwiseClone();
        }
    }

    public abstract class CriterionBase<T>
    {
        public T Model { get; set; }
        public abstract bool IsMatch(IPrincipal principal, HttpContextBase httpContext);
        public abstract void Subscribe(ICriterionEvents criterionEvents);
        public abstract void Unsubscribe(ICriterionEvents criterionEvents);
    }

    public class CriterionEventArgs
    {
        public HttpContextBase HttpContext { get; set; }
    }

    public interface ICriterionEvents
    {
        /// <summary>
        /// Only StartRequest is declared here, while EPiServer's interface also raises other events
        /// such as StartSession and VisitedPage.
        /// </summary>
        event EventHandler<CriterionEventArgs> StartRequest;
    }

    public class CriterionEvents : ICriterionEvents
    {
        public event EventHandler<CriterionEventArgs> StartRequest;

        public HttpContextBase OnStartRequest(string url, params HttpCookie[] cookies)
        {
            var request = new HttpRequest("", url, "");
            foreach (var cookie in cookies)
                request.Cookies.Add(cookie);
            var context = new HttpContextWrapper(new HttpContext(request, new HttpResponse(null)));
            StartRequest?.Invoke(this, new CriterionEventArgs { HttpContext = context });
            return context;
        }
    }
}
