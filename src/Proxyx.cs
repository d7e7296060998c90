/*
 * Builds PureMVC proxies whose name falls back to the base NAME when given null, and whose data is
 * assigned only when it is not null.
 */
using System;

using PureMVC.Interfaces;
using PureMVC.Patterns;

public class Proxyx : Proxy {

    public Proxyx() : this(NAME, null) {
    }

    public Proxyx(String proxyName) : this(proxyName, null) {
    }

    public Proxyx(String proxyName, Object data) {
        m_proxyName = (proxyName != null) ? proxyName : NAME;
        if (data != null)
            m_data = data;
    }
}
