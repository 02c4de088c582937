// Plain stand-in for the framework's online service (WelmeLio.ApplicationCore.Boot): always offline.
using System;
using WelmeLio.ApplicationCore.Boot.Interfaces;

namespace WelmeLio.ApplicationCore.Boot.Services
{
    public class AppOnlineService : IAppOnlineService
    {
        public Boolean IsOnline => false;
    }
}
