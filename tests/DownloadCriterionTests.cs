/*
 * Tests that matching requests record the path in a cookie that later drives matches, and that the
 * model validates, copies and carries the criterion attribute.
 */
using System.ComponentModel.DataAnnotations;
using CriteriaPack.DownloadCriterion.EPiServer.Personalization;
using EPiServer.Personalization.VisitorGroups;
using Microsoft.VisualStudio.TestTools.UnitTesting;

[TestClass]
public class DownloadCriterionTests
{
    [TestMethod]
    public void RecordsMatchesAndStops()
    {
        var events = new CriterionEvents();
        var criterion = new DownloadCriterion { Model = new DownloadModel { VirtualPath = "/a" } };
        criterion.Subscribe(events);
        // The first URL differs from "/a" only in case, yet its response still sets a cookie.
        var cookie = events.OnStartRequest("http://s/A").Response.Cookies[0];
        events.OnStartRequest("http://s/a", cookie);
        // Two matching requests are expected to leave one "/a;" entry each.
        Assert.AreEqual("/a;/a;", cookie.Value);
        var other = events.OnStartRequest("http://s/x");
        Assert.AreEqual(0, other.Response.Cookies.Count);
        Assert.IsFalse(criterion.IsMatch(null, other));
        // Sending the recorded cookie makes even a non-matching URL match.
        Assert.IsTrue(criterion.IsMatch(null, events.OnStartRequest("http://s/x", cookie)));
        criterion.Unsubscribe(events);
        // After unsubscribing, a matching request no longer sets a cookie.
        Assert.AreEqual(0, events.OnStartRequest("http://s/a").Response.Cookies.Count);
    }

    [TestMethod]
    public void IsConfiguredAndRegistered()
    {
        var model = new DownloadModel { VirtualPath = "" };
        var error = Assert.ThrowsExactly<ValidationException>(() => Validator.ValidateObject(model, new ValidationContext(model)));
        Assert.AreEqual("The VirtualPath field is required.", error.Message);
        var copy = (DownloadModel)model.Copy();
        model.VirtualPath = "/b";
        // Changing the original after the copy leaves the copy unchanged.
        Assert.AreEqual("", copy.VirtualPath);
        // Index 0 assumes this is the first attribute declared on the class.
        var attribute = (VisitorGroupCriterionAttribute)typeof(DownloadCriterion).GetCustomAttributes(false)[0];
        Assert.AreEqual("Downloaded file", attribute.DisplayName);
        Assert.AreEqual("URL Criteria", attribute.Category);
    }
}
