/*
 * Flat record that links a cardholder and one of their cards to an area, with a date. It holds
 * data only and has no behaviour.
 */
using System;
using Newtonsoft.Json;
namespace NORLETO.Integra.Mobile.Entities
{
    public class CardholderArea
    {
        public int fSiteId { get; set; }
        public int CardHolderID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string CardNumber { get; set; }
        public string CardName { get; set; }
        public int AreaID { get; set; }
        public string AreaName { get; set; }
        public DateTime Date { get; set; }
    }
}
