/*
 * Holds one rule's settings: the file path to watch for, plus an identity.
 */
using EPiServer.Personalization.VisitorGroups;
using System.ComponentModel.DataAnnotations;
using EPiServer.Data;

namespace CriteriaPack.DownloadCriterion.EPiServer.Personalization
{
    public class DownloadModel : CriterionModelBase
    {
        /// <summary>
        /// Required validation demands a path; the criterion lowercases it on every request.
        /// </summary>
        [Required]
        [DojoWidget]
        public string VirtualPath { get; set; }
        public Identity Id { get; set; }

        public override ICriterionModel Copy()
        {
            return ShallowCopy();
        }
    }
}
