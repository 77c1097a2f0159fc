namespace ListwarePlus.Framework
{
    // Each service takes its settings from its entry in Config\wsConfigs.json, keyed by the class
    // name, so the classes need nothing of their own.
    public class Personator : AbstractWS { }

    public class GlobalAddress : AbstractWS { }

    public class GlobalPhone : AbstractWS { }

    public class GlobalEmail : AbstractWS { }

    public class PropertyLookupDeeds : AbstractWS { }
}
