 namespace QUATETRA.Configuration
 {
     /// <summary>
     /// Input types
     /// </summary>
     public enum InputTypes
     {
         /// <summary>
         /// Angle input type
         /// </summary>
         Angle = 0,
         /// <summary>
         /// Ignition event input type
         /// </summary>
         Ignition = 1,
         /// <summary>
         /// Raw input type
         /// </summary>
         Raw = 2,
         /// <summary>
         /// RPM input type
         /// </summary>
         RPM = 3,
         /// <summary>
         /// Volume input type
         /// </summary>
         Volume = 4,
         /// <summary>
         /// Injector event type
         /// </summary>
         Injector = 5,
         /// <summary>
         /// Heat release input type
         /// </summary>
         HeatRelease = 6
     }
 }
