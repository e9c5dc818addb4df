namespace CodeStage.AntiCheat.ObscuredTypes { public struct ObscuredInt {} }
