/*
 * Bundles an HTTP response with its status code, any cookies kept, and an extra string.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;

namespace DrareLio
{
    class HttpResult
    {
        public HttpResponseMessage httpResponseMessage;
        public HttpStatusCode StatusCode;

        public IEnumerable<Cookie> cookies;
        public String etc;
    }
}
