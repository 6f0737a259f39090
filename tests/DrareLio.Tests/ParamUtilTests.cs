using System;
using System.Collections.Generic;
using Xunit;

namespace DrareLio.Tests
{
    public class ParamUtilTests
    {
        [Fact]
        public void aSavedParameterSetIsLoadedBackFromTheSettings()
        {
            ParamUtil.saveParamSet("会議:1", "/t \"週次 会議\" /d 共有ドライブ /id D1_t1,t2 /id D2 /s 2 /Q \"C:\\data\\a b.pdf\"");
            // A second save under the same name replaces the first.
            ParamUtil.saveParamSet("会議:1", "/t \"週次 会議\" /id D1_t1,t2 /id D2 /tag 国語 /s 2 /Q \"C:\\data\\a b.pdf\"");
            Properties.Settings.Default.Reload();

            Dictionary<string, object> param = new Dictionary<string, object>();
            Assert.NotNull(ParamUtil.loadParamSet("会議:1", param));
            Assert.Equal("週次 会議", param["title"]);
            Assert.False(param.ContainsKey("driveName"));
            Assert.Equal(new List<string> { "D1", "D2" }, param["driveId"]);
            Assert.Equal(new List<List<string>> { new List<string> { "t1", "t2" }, new List<string>() }, param["tagList"]);
            Assert.Equal("2", param["saveType"]);
            Assert.Equal(true, param["quiet"]);
            // The value of /tag is passed over, not taken as a file.
            Assert.Equal(new List<string> { "C:\\data\\a b.pdf" }, param["filepath"]);
            Assert.Equal("会議:1", param["pset"]);

            // The colon in the name is kept apart from the separator, so "会議" is another set.
            Assert.Null(ParamUtil.loadParamSet("会議", new Dictionary<string, object>()));
        }

        [Fact]
        public void openDateRules()
        {
            DateTime now = DateTime.Now;
            int today = (int)now.DayOfWeek;
            // Today's weekday at 00:00 has passed, so it is the same weekday next week.
            Assert.Equal(now.Date.AddDays(7), ParamUtil.parseOpenDateParam("+" + today + " 00:00"));
            // Tomorrow's weekday is the next day.
            Assert.Equal(now.Date.AddDays(1).AddHours(23).AddMinutes(59), ParamUtil.parseOpenDateParam("+" + ((today + 1) % 7) + " 23:59"));
            // A weekday with no time gives no date.
            Assert.Equal(DateTime.MinValue, ParamUtil.parseOpenDateParam("+1"));
            Assert.Equal(new DateTime(2030, 1, 2, 3, 4, 0), ParamUtil.parseOpenDateParam("2030/01/02 03:04"));
        }

        [Fact]
        public void expireDateRules()
        {
            DateTime now = DateTime.Now;
            // A time of today that has passed moves to the next day.
            Assert.Equal(now.Date.AddDays(1), ParamUtil.parseExpireDateParam("+0 00:00"));
            Assert.Equal(now.Date.AddDays(3).AddHours(23).AddMinutes(59), ParamUtil.parseExpireDateParam("+3 23:59"));
            Assert.Equal(DateTime.MinValue, ParamUtil.parseExpireDateParam("+x 10:00"));
            Assert.Equal(new DateTime(2030, 5, 6, 7, 8, 0), ParamUtil.parseExpireDateParam("2030/05/06 07:08"));
            Assert.Throws<FormatException>(() => ParamUtil.parseExpireDateParam("tomorrow"));
        }
    }
}
