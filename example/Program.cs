/*
 * Runs the download criterion from the command line, where the first argument is the tracked path
 * and each later argument is sent as a request. Each request's match result is printed, and the
 * cookie from the previous response is sent with it.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web;
using CriteriaPack.DownloadCriterion.EPiServer.Personalization;
using EPiServer.Personalization.VisitorGroups;

class Program
{
    static void Main(string[] args)
    {
        var model = new DownloadModel { VirtualPath = args[0] };
        Validator.ValidateObject(model, new ValidationContext(model), true);
        var criterion = new DownloadCriterion { Model = (DownloadModel)model.Copy() };
        var events = new CriterionEvents();
        criterion.Subscribe(events);
        var cookies = new HttpCookie[0];
        foreach (var url in args.Skip(1))
        {
            var context = events.OnStartRequest(url, cookies);
            Console.WriteLine(url + " matches: " + criterion.IsMatch(null, context));
            // When a response sets no cookie, the previous cookie is kept for the next request.
            if (context.Response.Cookies.Count > 0)
                cookies = new[] { context.Response.Cookies[0] };
        }
        criterion.Unsubscribe(events);
    }
}
