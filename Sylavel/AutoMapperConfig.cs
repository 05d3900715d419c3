/*
 * Finds each type in the calling assembly whose direct base type, not a deeper ancestor, is
 * AutoMapper.Profile, and adds it to AutoMapper's static configuration, so Initialize belongs at
 * startup.
 */
using AutoMapper;
using System.Linq;
using System.Reflection;
using System.Web;

namespace Sylavel
{
    public class AutoMapperConfig
    {       
        public static void Initialize()
        {
            var profiles = Assembly.GetCallingAssembly().GetTypes()
                .Where(type => type.BaseType?.FullName == "AutoMapper.Profile").ToList();

            Mapper.Initialize(cfg =>
            {
                foreach (var profile in profiles)
                {
                    cfg.AddProfile(profile);
                }

                // 客開自定義映射驗證開關
                cfg.ValidateInlineMaps = false;
            });
        }
    }
}
