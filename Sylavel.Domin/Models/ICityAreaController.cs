/*
 * Declares city and area lookups; GetArea_ID needs its suffix because GetArea(string) already
 * exists.
 */
using System.Collections.Generic;

namespace Sylavel.Domin.Models
{
    public interface ICityAreaController
    {
        List<City> GetCity();
        City GetCity(string ID);
        List<Area> GetArea(string ID);
        Area GetArea_ID(string ID);
    }
}
