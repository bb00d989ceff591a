# make test: builds the stand-in engine, the program and the tests, and runs the tests under Xvfb.
# make run:  builds and starts the program over the stand-in engine (needs a display).
APP_OUT   := src/SnapEngineApp/bin/Release/net48
TEST_OUT  := tests/SnapEngineApp.Tests/bin/Release/net48
NUGET_DIR := $(shell dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
XUNIT     := $(NUGET_DIR)/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe

.PHONY: stub app test run

stub:
	mkdir -p build
	gcc -Wall -O2 -shared -fPIC -o build/libSnapEngine.so stubs/SnapEngine.c -lpthread

app: stub
	dotnet build src/SnapEngineApp/SnapEngineApp.csproj -c Release
	cp build/libSnapEngine.so $(APP_OUT)/

test: stub
	dotnet build tests/SnapEngineApp.Tests/SnapEngineApp.Tests.csproj -c Release
	cp build/libSnapEngine.so $(TEST_OUT)/
	xvfb-run -a mono $(XUNIT) $(TEST_OUT)/SnapEngineApp.Tests.dll -parallel none -noshadow

run: app
	SNAPENGINE_VOLUMES=$(CURDIR)/stubs/volumes.txt mono $(APP_OUT)/SnapEngineApp.exe
